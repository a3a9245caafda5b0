using Jalterex.FirmwareUpdater;
using UI.Core.Conventions;

namespace UI.Core.Device
{
    /// <summary>
    /// State of the connected device, set by the caller on connecting and cleared on disconnecting.
    /// </summary>
    public class CurrentDevice
    {
        public ConfigurationType ConfigurationType { get; set; }

        public StatusProtocolFeatures StatusProtocolFeatures { get; set; }

        /// <summary>
        /// The connected device's open port; null while no device is connected.
        /// </summary>
        public IPort Port { get; set; }
    }
}
