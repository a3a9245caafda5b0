using Configuration.Generator.Shared.XmlModels;

namespace UI.Core.Factory.DynamicProperties
{
    /// <summary>
    /// Int16 property.
    /// </summary>
    public class Int16DynamicProperty : NumericDynamicPropertyBase<short>
    {
        /// <summary>
        /// Create Int16 property.
        /// </summary>
        public Int16DynamicProperty(UiControl uiControl) : base(uiControl.Label, uiControl.Default, uiControl.Increment, uiControl.Min, uiControl.Max, uiControl.FontSize)
        {
        }
    }
}
