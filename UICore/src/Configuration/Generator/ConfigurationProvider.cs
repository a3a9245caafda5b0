using System;
using System.IO;
using System.Xml.Serialization;
using Configuration.Generator.Shared.XmlModels;
using Configuration.Generator.Shared.XmlModels.Calculators.EcoDrivingCalculator;
using Configuration.Generator.Shared.XmlModels.RangeSlider;
using Configuration.Generator.Shared.XmlModels.UiControls;
using Configurator.Shared.Functional;

namespace Configuration.Generator
{
    /// <summary>
    /// Reads the device configuration from an XML file whose root element is DeviceConfiguration.
    /// The configuration read is kept and handed to every caller.
    /// </summary>
    public class ConfigurationProvider : IConfigurationProvider
    {
        /// <summary>
        /// The element kinds allowed in a list of controls; each entry is written under its class
        /// name.
        /// </summary>
        private static readonly Type[] ElementKinds =
        {
            typeof(GroupBox), typeof(Collection), typeof(CustomIoTable), typeof(FileTransfer), typeof(CanConfiguration),
            typeof(Group), typeof(TableLabel), typeof(TextBoxMasked), typeof(TextBoxDomain), typeof(BitMask),
            typeof(DropDownList), typeof(List), typeof(Lls), typeof(NumberInput), typeof(TextBox), typeof(Mac),
            typeof(Pin), typeof(TabGroup), typeof(PrioritySwitch), typeof(AutoScan), typeof(TableControl),
            typeof(CalculatorModel), typeof(ButtonModel), typeof(RangeSliderModel), typeof(CustomIoScenarioCollection)
        };

        // A serializer built with overrides is compiled anew each time, so it is built once.
        private static readonly Lazy<XmlSerializer> Serializer = new Lazy<XmlSerializer>(CreateSerializer);

        private readonly string _path;
        private DeviceConfiguration _configuration;

        public ConfigurationProvider(string path)
        {
            _path = path;
        }

        public Result<DeviceConfiguration> Provide()
        {
            if (_configuration != null)
            {
                return Result.Success(_configuration);
            }

            if (!File.Exists(_path))
            {
                return Result.Failure<DeviceConfiguration>($"Configuration file not found: {_path}");
            }

            try
            {
                using (var stream = File.OpenRead(_path))
                {
                    _configuration = (DeviceConfiguration)Serializer.Value.Deserialize(stream);
                }
            }
            catch (InvalidOperationException exception)
            {
                // The serializer names the position; the inner exception says what is wrong there.
                return Result.Failure<DeviceConfiguration>($"Invalid configuration file {_path}: {exception.Message} {exception.InnerException?.Message}");
            }

            return Result.Success(_configuration);
        }

        private static XmlSerializer CreateSerializer()
        {
            var overrides = new XmlAttributeOverrides();
            overrides.Add(typeof(DeviceConfiguration), nameof(DeviceConfiguration.UiControls), ControlListAttributes());
            overrides.Add(typeof(UiControl), nameof(UiControl.NestedControls), ControlListAttributes());
            overrides.Add(typeof(TableControlColumn), nameof(TableControlColumn.UiControls), ControlListAttributes());
            return new XmlSerializer(typeof(DeviceConfiguration), overrides);
        }

        private static XmlAttributes ControlListAttributes()
        {
            var attributes = new XmlAttributes();
            foreach (var kind in ElementKinds)
            {
                attributes.XmlArrayItems.Add(new XmlArrayItemAttribute(kind));
            }

            return attributes;
        }
    }
}
