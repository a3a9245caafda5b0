namespace UI.Core.Utils
{
    // Imported by CustomIoControl; it holds no type.
}
