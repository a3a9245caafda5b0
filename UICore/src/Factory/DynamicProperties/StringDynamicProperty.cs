using Configuration.Generator.Shared.XmlModels;

namespace UI.Core.Factory.DynamicProperties
{
    /// <summary>
    /// String property.
    /// </summary>
    public class StringDynamicProperty : StringDynamicPropertyBase
    {
        /// <summary>
        /// Create text property.
        /// </summary>
        public StringDynamicProperty(int maxLength = 160, int minLength = 0) : base(string.Empty, string.Empty, minLength, maxLength)
        {
        }

        /// <summary>
        /// Create text property.
        /// </summary>
        public StringDynamicProperty(UiControl uiControl) : base(uiControl.Label, uiControl.Default, uiControl.TextMinLength, uiControl.TextMaxLength)
        {
        }
    }
}
