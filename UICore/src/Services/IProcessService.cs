namespace UI.Core.Services
{
    public interface IProcessService
    {
        /// <summary>
        /// Opens a URL or path with the shell.
        /// </summary>
        void OpenLocation(string location);
    }
}
