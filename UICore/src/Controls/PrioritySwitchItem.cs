/*
 * One entry of a priority list. Its LocalizationKey has the form CollectionName[Value], and its
 * Text is that key translated. Changing CollectionName later does not rebuild the key or the text.
 */
using ResourcesLibrary;
using UI.Core.Localization;
using WPF.Base;

namespace UI.Core.Controls
{
    public class PrioritySwitchItem : Model, ILocalizable
    {
        private int _value;
        private string _collectionName;
        private string _text;

        public PrioritySwitchItem(string collectionName, string propertyId)
        {
            CollectionName = collectionName;
            // Value is still 0 here, so the key first names item 0, for example "Modes[0]".
            LocalizationKey = $"{CollectionName}[{Value}]";
            Text = Translator.Translate(LocalizationKey);
            PropertyId = propertyId;
        }

        public int Value
        {
            get => _value;
            // The caller sets Value after construction, so the key and text follow it.
            set => SetProperty(ref _value, value, () =>
            {
                LocalizationKey = $"{CollectionName}[{value}]";
                Text = Translator.Translate(LocalizationKey);
            });
        }

        public string CollectionName
        {
            get => _collectionName;
            set => SetProperty(ref _collectionName, value);
        }

        public string Text
        {
            get => _text;
            set => SetProperty(ref _text, value);
        }

        public string PropertyId { get; private set; }

        public string LocalizationKey { get; private set; }

        /// <summary>
        /// Params has a private setter that this class never assigns, so it stays null.
        /// </summary>
        public object[] Params { get; private set; }
    }
}
