using System;

namespace UI.Core.Conventions
{
    /// <summary>
    /// Features that the connected firmware reports.
    /// </summary>
    [Flags]
    public enum StatusProtocolFeatures
    {
        None = 0,
        FileUploadByPathSupported = 1,
        FileInfoRequestSupported = 2
    }
}
