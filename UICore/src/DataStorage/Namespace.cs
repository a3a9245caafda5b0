namespace UI.Core.DataStorage
{
    // Imported by TableLabelControl; it holds no type.
}
