namespace Configurator.Shared.Enums
{
    /// <summary>
    /// Wrap mode of a text box, named as the WPF values; NoWrap comes first so that it is the
    /// default when the XML does not set it.
    /// </summary>
    public enum TextWrapping
    {
        NoWrap,
        Wrap,
        WrapWithOverflow
    }
}
