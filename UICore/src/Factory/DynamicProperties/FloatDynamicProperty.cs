using Configuration.Generator.Shared.XmlModels;

namespace UI.Core.Factory.DynamicProperties
{
    /// <summary>
    /// Float property.
    /// </summary>
    public class FloatDynamicProperty : NumericDynamicPropertyBase<float>
    {
        /// <summary>
        /// Create float property.
        /// </summary>
        public FloatDynamicProperty(UiControl uiControl) : base(uiControl.Label, uiControl.Default, uiControl.Increment, uiControl.Min, uiControl.Max, uiControl.FontSize)
        {
        }
    }
}
