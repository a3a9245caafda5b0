/*
 * Gives one file on a connected device four actions: upload from a local file, download to a local
 * file, read its size and timestamp, and delete it. Each action is an AsyncCommand around a
 * handler. Every handler first stops if the device is offline and then checks a firmware feature
 * flag. Upload and delete finish by calling the file-info handler so that DeviceFileInfo matches
 * the device's new state. Outcomes reach the user through Messenger notifications and the log.
 * Instances come only from Create, which also stores a dialog callback in a static field.
 */
namespace UI.Core.Factory.Controls
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using Microsoft.Win32;
    using NLog;
    using UI.Core.Device;
    using UI.Core.Conventions;
    using UI.Core.Extensions;
    using UI.Core.Communication;
    using UI.Core.Localization;
    using Configurator.Shared.Functional;
    using Configuration.Generator.Conventions;
    using Configuration.Generator.Shared.XmlModels;
    using UI.Core.EventMessenger;
    using global::UI.Core.Communication.Events.Notification;
    using WPF.Base;
    using WPF.Base.Extras;

    public class FileTransferControl : ControlBase, ILocalizable
    {
        private static readonly Logger Log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Read on every action, so offline status and firmware features are checked at the time of
        /// the click rather than when the control is made.
        /// </summary>
        private readonly CurrentDevice _currentDevice = ResourceLocator.GetInstance<CurrentDevice>();

        private readonly ICommunication _commandExecutor;
        /// <summary>
        /// Taken from the device path and used to filter both file dialogs; for a device path
        /// ending in ".bin" the filter becomes "Files (*.bin)|*.bin".
        /// </summary>
        private readonly string _extension;
        private readonly string _fileInDevicePath;

        private bool _deleteAllowed;
        private DeviceFileInfo _deviceFileInfo;
        private TransferType _fileTransferType;
        /// <summary>
        /// Static, so it is shared by all instances, and each call to Create replaces it for all of
        /// them.
        /// </summary>
        private static Func<ShowDialogArgs, string> _showDialog;
        private string _text;

        /// <summary>
        /// The label is both the localization key and the source of the translated Text that is
        /// shown.
        /// </summary>
        private FileTransferControl(string label, string path)
        {
            LocalizationKey = label;
            Text = ResourcesLibrary.Translator.Translate(label);

            UploadCommand = new AsyncCommand(OnFileUpload);
            DownloadCommand = new AsyncCommand(OnFileDownload);
            FileInfoCommand = new AsyncCommand(OnGetFileInfo);
            DeleteCommand = new AsyncCommand(OnFileDelete);

            // Resolved by the concrete CommandExecutor type but kept only through the
            // ICommunication interface.
            _commandExecutor = ResourceLocator.GetInstance<CommandExecutor>();

            _fileInDevicePath = path;
            _extension = Path.GetExtension(_fileInDevicePath);
        }
        public TransferType FileTransferType
        {
            get => _fileTransferType;
            set => SetProperty(ref _fileTransferType, value);
        }

        public bool DeleteAllowed
        {
            get => _deleteAllowed;
            set => SetProperty(ref _deleteAllowed, value);
        }

        public DeviceFileInfo DeviceFileInfo
        {
            get => _deviceFileInfo;
            set => SetProperty(ref _deviceFileInfo, value);
        }

        public override ControlType ControlType => ControlType.FileTransfer;

        public AsyncCommand UploadCommand { get; }

        public AsyncCommand DownloadCommand { get; }

        public AsyncCommand FileInfoCommand { get; }

        public AsyncCommand DeleteCommand { get; }

        public string PropertyId { get; }

        public string LocalizationKey { get; private set; }

        public object[] Params { get; }

        public string Text
        {
            get => _text;
            set => SetProperty(ref _text, value);
        }

        private async Task OnFileUpload(CancellationToken cancellationToken)
        {
            // Offline and unsupported firmware are reported to the user as failures before any
            // dialog opens.
            if (_currentDevice.ConfigurationType == ConfigurationType.Offline)
            {
                Messenger.Instance.Send(MessageNotificationEventArgs.Failure(ResourcesLibrary.StaticLoc.ConnectForUpload));
                return;
            }

            if (!_currentDevice.StatusProtocolFeatures.HasFlag(StatusProtocolFeatures.FileUploadByPathSupported))
            {
                Messenger.Instance.Send(MessageNotificationEventArgs.Failure(ResourcesLibrary.StaticLoc.FirmwareNotSupportUpload));
                return;
            }

            Log.Info("Will be uploading file to device");

            var openFileDialog = OpenFileDialogAdapter.Create(
                Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments),
                $"Files (*{_extension})|*{_extension}",
                ResourcesLibrary.StaticLoc.SelectFileThatWillBeUploadedToDevice
            );

            // ShowDialog returns a nullable bool; only an explicit false (cancel) ends the upload
            // here.
            if (openFileDialog.ShowDialog() == false)
            {
                return;
            }

            // The source is the local file the user picked, and the target is the fixed device
            // path given at construction.
            var result = await _commandExecutor.UploadFileToDevice(openFileDialog.FileName, _fileInDevicePath, cancellationToken);

            if (result.IsFailure)
            {
                Log.Error($"Failed to upload file. {result.Error}");
                Messenger.Instance.Send(MessageNotificationEventArgs.Failure(result.Error));
                return;
            }

            Log.Info("Finished uploading file");

            Messenger.Instance.Send(MessageNotificationEventArgs.Success(ResourcesLibrary.StaticLoc.FileUploaded));

            // Refreshes size and timestamp so the display reflects the file just written.
            await OnGetFileInfo(cancellationToken);
        }

        private async Task OnFileDownload(CancellationToken cancellationToken)
        {
            if (_currentDevice.ConfigurationType == ConfigurationType.Offline)
            {
                Messenger.Instance.Send(MessageNotificationEventArgs.Failure(ResourcesLibrary.StaticLoc.ConnectForDownload));
                return;
            }

            if (!_currentDevice.StatusProtocolFeatures.HasFlag(StatusProtocolFeatures.FileUploadByPathSupported))
            {
                Messenger.Instance.Send(MessageNotificationEventArgs.Failure(ResourcesLibrary.StaticLoc.FirmwareNotSupportDownload));
                return;
            }

            Log.Info("Will be downloading file from device");

            var saveFileDialog = new SaveFileDialog
            {
                InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments),
                Filter = $"Files (*{_extension})|*{_extension}",
            };

            // Anything other than true, whether a cancel or a null result, ends the download.
            if (saveFileDialog.ShowDialog() != true)
            {
                return;
            }

            var result = await _commandExecutor.DownloadFileFromDevice(saveFileDialog.FileName, _fileInDevicePath, cancellationToken);

            if (result.IsFailure)
            {
                Log.Error($"Failed to download file. {result.Error}");
                Messenger.Instance.Send(MessageNotificationEventArgs.Failure(result.Error));
                return;
            }

            Log.Info("Finished downloading file");

            Messenger.Instance.Send(MessageNotificationEventArgs.Success(ResourcesLibrary.StaticLoc.FileDownloaded));
        }

        private async Task OnGetFileInfo(CancellationToken cancellationToken)
        {
            // Reset first so that on offline, unsupported firmware or a failed request the control
            // shows zeros instead of stale info from an earlier file state.
            DeviceFileInfo = new DeviceFileInfo(0, 0);

            if (_currentDevice.ConfigurationType == ConfigurationType.Offline)
            {
                return;
            }

            // Unlike the other actions, failures here are only logged, because this handler also
            // runs silently after upload and delete.
            if (!_currentDevice.StatusProtocolFeatures.HasFlag(StatusProtocolFeatures.FileInfoRequestSupported))
            {
                Log.Error($"Firmware does not support sending file info request by path.");
                return;
            }

            Log.Info($"Will be requesting file info of file: {_fileInDevicePath}");

            var result = await _commandExecutor.RequestFileInfo(_fileInDevicePath, cancellationToken);

            if (result.IsFailure)
            {
                Log.Error($"Failed to get file info of file: {_fileInDevicePath}. Reason: {result.Error}");
                return;
            }

            DeviceFileInfo = result.Value;

            Log.Info($"Received file info: TimeStamp[{DeviceFileInfo.TimeStamp}], FileSize[{DeviceFileInfo.FileSize}].");
        }

        private async Task OnFileDelete(CancellationToken cancellationToken)
        {
            if (_currentDevice.ConfigurationType == ConfigurationType.Offline)
            {
                Messenger.Instance.Send(MessageNotificationEventArgs.Failure(ResourcesLibrary.StaticLoc.ConnectForDelete));
                return;
            }

            if (!_currentDevice.StatusProtocolFeatures.HasFlag(StatusProtocolFeatures.FileUploadByPathSupported))
            {
                Messenger.Instance.Send(MessageNotificationEventArgs.Failure(ResourcesLibrary.StaticLoc.FirmwareNotSupportDelete));
                return;
            }

            Log.Info($"Will be requesting to delete a file: {_fileInDevicePath}");

            // The executor takes a list of paths; this control always deletes just its own single
            // file.
            var result = await _commandExecutor.DeleteFilesFromDevice(new[] { _fileInDevicePath }, cancellationToken);

            if (result.IsFailure)
            {
                Log.Error($"Failed to delete file: {_fileInDevicePath}. Reason: {result.Error}");
                Messenger.Instance.Send(MessageNotificationEventArgs.Failure(result.Error));
                return;
            }

            Log.Info("Finished deleting file");

            Messenger.Instance.Send(MessageNotificationEventArgs.Success(ResourcesLibrary.StaticLoc.FileDeleted));

            // Re-reads file info after deletion, so the display reflects that the file is gone.
            await OnGetFileInfo(cancellationToken);
        }

        public static FileTransferControl Create(UiControl uiControl, Func<ShowDialogArgs, string> showDialog)
        {
            // Written before construction, so the stored callback is the one passed to the most
            // recent Create.
            _showDialog = showDialog;

            return new FileTransferControl(uiControl.Label, uiControl.Path)
            {
                FileTransferType = uiControl.TransferType,
                DeleteAllowed = uiControl.AllowDelete
            };
        }
    }
}
