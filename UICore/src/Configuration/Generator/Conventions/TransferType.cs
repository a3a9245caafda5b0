namespace Configuration.Generator.Conventions
{
    /// <summary>
    /// Directions a file transfer control offers.
    /// </summary>
    public enum TransferType
    {
        Both,
        Upload,
        Download
    }
}
