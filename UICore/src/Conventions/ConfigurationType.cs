namespace UI.Core.Conventions
{
    /// <summary>
    /// How the configurator works with the device; Offline means no device is connected.
    /// </summary>
    public enum ConfigurationType
    {
        Offline,
        Online
    }
}
