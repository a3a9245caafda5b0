namespace WPF.Base
{
    /// <summary>
    /// Request handed to a host's dialog callback.
    /// </summary>
    public class ShowDialogArgs
    {
    }
}
