using Configuration.Generator.Shared.XmlModels;

namespace UI.Core.Factory.DynamicProperties
{
    /// <summary>
    /// Double property.
    /// </summary>
    public class DoubleDynamicProperty : NumericDynamicPropertyBase<double>
    {
        /// <summary>
        /// Create double property.
        /// </summary>
        public DoubleDynamicProperty(UiControl uiControl) : base(uiControl.Label, uiControl.Default, uiControl.Increment, uiControl.Min, uiControl.Max, uiControl.FontSize)
        {
        }
    }
}
