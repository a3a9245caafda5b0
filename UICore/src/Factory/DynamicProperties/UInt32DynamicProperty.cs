using Configuration.Generator.Shared.XmlModels;

namespace UI.Core.Factory.DynamicProperties
{
    /// <summary>
    /// UInt32 property.
    /// </summary>
    public class UInt32DynamicProperty : NumericDynamicPropertyBase<uint>
    {
        /// <summary>
        /// Create UInt32 property.
        /// </summary>
        public UInt32DynamicProperty(UiControl uiControl) : base(uiControl.Label, uiControl.Default, uiControl.Increment, uiControl.Min, uiControl.Max, uiControl.FontSize)
        {
        }
    }
}
