namespace UI.Core.Extensions
{
    // Imported by FileTransferControl; it holds no type.
}
