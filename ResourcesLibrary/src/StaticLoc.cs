using System.Resources;

namespace ResourcesLibrary
{
    /// <summary>
    /// The shared default strings of StaticLoc.resx.
    /// </summary>
    public static class StaticLoc
    {
        public static ResourceManager ResourceManager { get; } = new ResourceManager("ResourcesLibrary.StaticLoc", typeof(StaticLoc).Assembly);

        public static string ConnectForUpload => ResourceManager.GetString(nameof(ConnectForUpload));

        public static string FirmwareNotSupportUpload => ResourceManager.GetString(nameof(FirmwareNotSupportUpload));

        public static string SelectFileThatWillBeUploadedToDevice => ResourceManager.GetString(nameof(SelectFileThatWillBeUploadedToDevice));

        public static string FileUploaded => ResourceManager.GetString(nameof(FileUploaded));

        public static string ConnectForDownload => ResourceManager.GetString(nameof(ConnectForDownload));

        public static string FirmwareNotSupportDownload => ResourceManager.GetString(nameof(FirmwareNotSupportDownload));

        public static string FileDownloaded => ResourceManager.GetString(nameof(FileDownloaded));

        public static string ConnectForDelete => ResourceManager.GetString(nameof(ConnectForDelete));

        public static string FirmwareNotSupportDelete => ResourceManager.GetString(nameof(FirmwareNotSupportDelete));

        public static string FileDeleted => ResourceManager.GetString(nameof(FileDeleted));
    }
}
