using System.Collections.Generic;
using Configuration.Generator.Shared.XmlModels;
using Configurator.Shared.Functional;
using UI.Core.EventMessenger;
using UI.Core.Factory.DynamicProperties;

namespace UI.Core.Factory
{
    /// <summary>
    /// Holds one property per parameter id. A generated property is registered with the
    /// Messenger under its id, so subscribers of that id follow its value. The group name is not
    /// used.
    /// </summary>
    public class PropertyVault
    {
        private readonly Dictionary<int, DynamicPropertyBase> _properties = new Dictionary<int, DynamicPropertyBase>();

        public static PropertyVault Default { get; } = new PropertyVault();

        /// <summary>
        /// The property of uiControl.ParameterId, with the model's default.
        /// </summary>
        public DynamicPropertyBase GenerateProperty(UiControl uiControl, string groupName = "")
        {
            return Generate(uiControl.ParameterId, uiControl, false, null);
        }

        /// <summary>
        /// The property of parameterId; a new one takes defaultValue as its default and value.
        /// </summary>
        public DynamicPropertyBase GenerateProperty(int parameterId, UiControl uiControl, object defaultValue, string groupName = "")
        {
            return Generate(parameterId, uiControl, true, defaultValue);
        }

        public Result<DynamicPropertyBase> GetProperty(int parameterId)
        {
            return _properties.TryGetValue(parameterId, out var property)
                ? Result.Success(property)
                : Result.Failure<DynamicPropertyBase>($"No property with id {parameterId}.");
        }

        public void UpdateProperty(int parameterId, object value)
        {
            GetProperty(parameterId).Value.UpdateValue(value);
        }

        public void ResetProperty(int parameterId)
        {
            GetProperty(parameterId).Value.ResetToDefault();
        }

        /// <summary>
        /// An id already held gives the held property unchanged. A new property is committed, so
        /// it does not count as modified.
        /// </summary>
        private DynamicPropertyBase Generate(int parameterId, UiControl uiControl, bool hasDefault, object defaultValue)
        {
            if (_properties.TryGetValue(parameterId, out var held))
            {
                return held;
            }

            var property = Create(uiControl);
            property.Id = parameterId;
            if (hasDefault)
            {
                property.ResetToDefault(defaultValue);
            }
            property.Commit();

            _properties[parameterId] = property;
            Messenger.Instance.Register(property, x => x.GetValue(), parameterId);
            return property;
        }

        /// <summary>
        /// By ParameterType, ignoring case; a missing or unknown type gives Int32.
        /// </summary>
        private static DynamicPropertyBase Create(UiControl uiControl)
        {
            switch (uiControl.ParameterType?.ToLowerInvariant())
            {
                case "int8":
                case "byte":
                    return new ByteDynamicProperty(uiControl);
                case "int16":
                    return new Int16DynamicProperty(uiControl);
                case "uint16":
                    return new UInt16DynamicProperty(uiControl);
                case "uint32":
                    return new UInt32DynamicProperty(uiControl);
                case "int64":
                    return new Int64DynamicProperty(uiControl);
                case "uint64":
                    return new UInt64DynamicProperty(uiControl);
                case "float":
                    return new FloatDynamicProperty(uiControl);
                case "double":
                    return new DoubleDynamicProperty(uiControl);
                case "string":
                    return new StringDynamicProperty(uiControl);
                default:
                    return new Int32DynamicProperty(uiControl);
            }
        }
    }
}
