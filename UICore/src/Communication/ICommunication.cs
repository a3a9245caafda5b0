using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Configurator.Shared.Functional;

namespace UI.Core.Communication
{
    /// <summary>
    /// File commands of a connected device; every failure, the device's own included, comes back
    /// as a failed result with the reason.
    /// </summary>
    public interface ICommunication
    {
        Task<Result> UploadFileToDevice(string localFilePath, string devicePath, CancellationToken cancellationToken);

        Task<Result> DownloadFileFromDevice(string localFilePath, string devicePath, CancellationToken cancellationToken);

        Task<Result<DeviceFileInfo>> RequestFileInfo(string devicePath, CancellationToken cancellationToken);

        Task<Result> DeleteFilesFromDevice(IEnumerable<string> devicePaths, CancellationToken cancellationToken);
    }
}
