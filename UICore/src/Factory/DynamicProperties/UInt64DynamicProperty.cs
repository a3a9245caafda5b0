using Configuration.Generator.Shared.XmlModels;

namespace UI.Core.Factory.DynamicProperties
{
    /// <summary>
    /// UInt64 property.
    /// </summary>
    public class UInt64DynamicProperty : NumericDynamicPropertyBase<ulong>
    {
        /// <summary>
        /// Create UInt64 property.
        /// </summary>
        public UInt64DynamicProperty(UiControl uiControl) : base(uiControl.Label, uiControl.Default, uiControl.Increment, uiControl.Min, uiControl.Max, uiControl.FontSize)
        {
        }
    }
}
