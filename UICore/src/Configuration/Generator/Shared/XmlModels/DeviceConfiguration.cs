using System.Collections.Generic;

namespace Configuration.Generator.Shared.XmlModels
{
    /// <summary>
    /// Root of a configuration file: the layout and the IO configurations.
    /// </summary>
    public class DeviceConfiguration
    {
        public List<UiControl> UiControls { get; set; }
        public List<IoConfiguration> IoConfigurations { get; set; }
    }
}
