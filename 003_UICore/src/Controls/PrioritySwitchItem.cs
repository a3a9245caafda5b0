using ResourcesLibrary;
using UI.Core.Localization;
using WPF.Base;

namespace UI.Core.Controls
{
    /// <summary>
    /// One entry in a priority list; Value identifies it in the stored comma-separated order.
    /// </summary>
    public class PrioritySwitchItem : Model, ILocalizable
    {
        private int _value;
        private string _collectionName;
        private string _text;

        public PrioritySwitchItem(string collectionName, string propertyId)
        {
            CollectionName = collectionName;
            // The key is built before Value can be set by the caller, so it always ends in "[0]"
            // unless Value is set elsewhere first.
            LocalizationKey = $"{CollectionName}[{Value}]";
            Text = Translator.Translate(LocalizationKey);
            PropertyId = propertyId;
        }

        public int Value
        {
            get => _value;
            set => SetProperty(ref _value, value);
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

        public object[] Params { get; private set; }
    }
}
