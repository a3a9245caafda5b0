/*
 * Builds a button from a ButtonModel. The constructor translates the label once into Text and
 * keeps the help link in WikiUrl. It also wraps the opening of a link in the NavigateToUrl
 * command, which hands its argument to IProcessService. Text raises change notifications, so a new
 * value reaches the view.
 */
namespace UI.Core.Factory.Controls
{
    using Configuration.Generator.Conventions;
    using Configuration.Generator.Shared.XmlModels.UiControls;
    using ResourcesLibrary;
    using UI.Core.Localization;
    using UI.Core.Services;
    using WPF.Base;

    /// <summary>
    /// Button showing its label; pressing it opens its help link.
    /// </summary>
    public class ButtonControl : ControlBase, ILocalizable
    {
        private string _text;

        public ButtonControl(string label, string wikiUrl)
        {
            // The untranslated label is kept as the key so the text can be translated again later.
            LocalizationKey = label;
            Text = Translator.Translate(label);

            WikiUrl = wikiUrl;
            NavigateToUrl = new RelayCommand<string>(OnNavigateToUrl);
        }

        public override ControlType ControlType => ControlType.Button;

        public RelayCommand<string> NavigateToUrl { get; }

        public string WikiUrl { get; }

        public string PropertyId { get; private set; }

        public string LocalizationKey { get; private set; }

        public object[] Params { get; private set; }

        public string Text
        {
            get => _text;
            set => SetProperty(ref _text, value);
        }

        /// <summary>
        /// Opens the command's argument rather than reading WikiUrl, so the view must pass the link
        /// as the command parameter.
        /// </summary>
        private void OnNavigateToUrl(string url)
        {
            ResourceLocator.GetInstance<IProcessService>().OpenLocation(url);
        }

        public static ButtonControl Create(ButtonModel buttonModel)
        {
            return new ButtonControl(buttonModel.Label, buttonModel.WikiUrl);
        }
    }
}
