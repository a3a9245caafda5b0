using Configuration.Generator.Shared.XmlModels;

namespace UI.Core.Factory.DynamicProperties
{
    /// <summary>
    /// Int32 property.
    /// </summary>
    public class Int32DynamicProperty : NumericDynamicPropertyBase<int>
    {
        /// <summary>
        /// Create Int32 property.
        /// </summary>
        public Int32DynamicProperty(UiControl uiControl) : base(uiControl.Label, uiControl.Default, uiControl.Increment, uiControl.Min, uiControl.Max, uiControl.FontSize)
        {
        }
    }
}
