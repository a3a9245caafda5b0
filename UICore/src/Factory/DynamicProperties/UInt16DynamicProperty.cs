using Configuration.Generator.Shared.XmlModels;

namespace UI.Core.Factory.DynamicProperties
{
    /// <summary>
    /// UInt16 property.
    /// </summary>
    public class UInt16DynamicProperty : NumericDynamicPropertyBase<ushort>
    {
        /// <summary>
        /// Create UInt16 property.
        /// </summary>
        public UInt16DynamicProperty(UiControl uiControl) : base(uiControl.Label, uiControl.Default, uiControl.Increment, uiControl.Min, uiControl.Max, uiControl.FontSize)
        {
        }
    }
}
