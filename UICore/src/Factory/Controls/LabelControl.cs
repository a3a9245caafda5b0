using Configuration.Generator.Conventions;
using Configuration.Generator.Shared.XmlModels;
using ResourcesLibrary;
using UI.Core.Localization;

namespace UI.Core.Factory.Controls
{
    /// <summary>
    /// Represents static labeling text
    /// </summary>
    public class LabelControl : ControlBase, ILocalizable
    {
        private string _text;
        private int _value;

        /// <summary>
        /// Gets the type of the control.
        /// </summary>
        /// <value>
        /// The type of the control.
        /// </value>
        public override ControlType ControlType => ControlType.Label;

        /// <summary>
        /// Gets the string property identifier.
        /// </summary>
        public string PropertyId { get; private set; }
        
        /// <summary>
        /// Gets the localization key.
        /// </summary>
        /// <value>
        /// The localization key.
        /// </value>
        public string LocalizationKey { get; private set; }

        /// <summary>
        /// Gets the parameters that can be inserted into localisation 
        /// string and format it accordingly. Used only when instance 
        /// variable is being created in code behind.
        /// </summary>
        public object[] Params { get; private set; }
        
        /// <summary>
        /// Gets or sets the text.
        /// </summary>
        /// <value>
        /// The text.
        /// </value>
        public string Text
        {
            get => _text;
            set => SetProperty(ref _text, value);
        }

        /// <summary>
        /// Gets or sets the integer value that is linked to this control.
        /// </summary>
        public int Value
        {
            get => _value;
            set => SetProperty(ref _value, value);
        }

        /// <summary>
        /// Creates the specified label control.
        /// </summary>
        /// <param name="uiControl">The ui control.</param>
        /// <returns>
        /// Returns the created <see cref="LabelControl" />.
        /// </returns>
        public static LabelControl Create(UiControl uiControl)
        {
            // The displayed text includes the units, while the localization key stays the bare
            // label so the text can be translated again later. PropertyId stays null here.
            return new LabelControl()
            {
                Text = Translator.TranslateWithUnits(uiControl.Label, uiControl.Units),
                LocalizationKey = uiControl.Label
            };
        }

        /// <summary>
        /// Creates the specified label control.
        /// </summary>
        /// <param name="primaryLocalizationKey">The primary localization key, that is used as property id.</param>
        /// <param name="defaultValue">The default value.</param>
        /// <returns>
        /// Returns the created <see cref="LabelControl" />.
        /// </returns>
        public static LabelControl Create(object primaryLocalizationKey, string defaultValue)
        {
            // primaryLocalizationKey must not be null, because ToString is called on it.
            // defaultValue serves both as the text to translate and as the localization key.
            return new LabelControl()
            {
                PropertyId = primaryLocalizationKey.ToString(),
                Text = Translator.Translate(defaultValue),
                LocalizationKey = defaultValue
            };
        }

        /// <summary>
        /// Creates the specified label control.
        /// </summary>
        /// <param name="localizationKey">The localization key.</param>
        /// <param name="value">The value.</param>
        /// <returns> Returns the created <see cref="LabelControl" />. </returns>
        public static LabelControl Create(string localizationKey, int value)
        {
            // Carries an integer alongside the translated text. PropertyId stays null, and none of
            // these factories set Params, so it stays null too.
            return new LabelControl
            {
                Text = Translator.Translate(localizationKey),
                LocalizationKey = localizationKey,
                Value = value
            };
        }
    }
}
