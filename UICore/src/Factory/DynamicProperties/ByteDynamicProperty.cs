using Configuration.Generator.Shared.XmlModels;

namespace UI.Core.Factory.DynamicProperties
{
    /// <summary>
    /// Byte property.
    /// </summary>
    public class ByteDynamicProperty : NumericDynamicPropertyBase<byte>
    {
        /// <summary>
        /// Create byte property.
        /// </summary>
        public ByteDynamicProperty(UiControl uiControl) : base(uiControl.Label, uiControl.Default, uiControl.Increment, uiControl.Min, uiControl.Max, uiControl.FontSize)
        {
        }
    }
}
