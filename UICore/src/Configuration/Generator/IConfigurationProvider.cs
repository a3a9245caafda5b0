using Configuration.Generator.Shared.XmlModels;
using Configurator.Shared.Functional;

namespace Configuration.Generator
{
    /// <summary>
    /// Supplies the device configuration.
    /// </summary>
    public interface IConfigurationProvider
    {
        Result<DeviceConfiguration> Provide();
    }
}
