using UI.Core.Conventions;

namespace UI.Core.Device
{
    /// <summary>
    /// State of the connected device, set by the caller on connecting.
    /// </summary>
    public class CurrentDevice
    {
        public ConfigurationType ConfigurationType { get; set; }

        public StatusProtocolFeatures StatusProtocolFeatures { get; set; }
    }
}
