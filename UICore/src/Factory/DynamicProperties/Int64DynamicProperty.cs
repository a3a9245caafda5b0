using Configuration.Generator.Shared.XmlModels;

namespace UI.Core.Factory.DynamicProperties
{
    /// <summary>
    /// Int64 property.
    /// </summary>
    public class Int64DynamicProperty : NumericDynamicPropertyBase<long>
    {
        /// <summary>
        /// Create Int64 property.
        /// </summary>
        public Int64DynamicProperty(UiControl uiControl) : base(uiControl.Label, uiControl.Default, uiControl.Increment, uiControl.Min, uiControl.Max, uiControl.FontSize)
        {
        }
    }
}
