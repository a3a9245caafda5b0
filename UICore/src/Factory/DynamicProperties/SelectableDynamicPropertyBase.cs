/*
 * Localized item for a selectable list, holding a value, its collection name, and visibility and
 * warning flags. It derives from Model rather than DynamicPropertyBase, so it has no validation
 * rules, dependencies or commit tracking. The constructor forms the localization key from the
 * collection and item names and translates it once.
 */
using ResourcesLibrary;
using UI.Core.Localization;
using System.Windows;
using WPF.Base;

namespace UI.Core.Factory.DynamicProperties
{
    public class SelectableDynamicPropertyBase<T> : Model, ILocalizable
    {
        public SelectableDynamicPropertyBase(string collectionName, string itemText)
        {
            // For example, collection "Modes" with item "Fast" gives the key "Modes[Fast]".
            LocalizationKey = $"{collectionName}[{itemText}]";
            // When both names are empty the key is "[]", and the text stays empty with no
            // translation call. Otherwise itemText is also passed to the translator.
            Text = LocalizationKey.Equals("[]") ? string.Empty : Translator.Translate(LocalizationKey, itemText);
            CollectionName = collectionName;
        }

        private string _text;
        public string Text
        {
            get => _text;
            set => SetProperty(ref _text, value);
        }

        private string _propertyId;
        public string PropertyId
        {
            get => _propertyId;
            set => SetProperty(ref _propertyId, value);
        }

        private T _value;
        public T Value
        {
            get => _value;
            set => SetProperty(ref _value, value);
        }

        private string _collectionName;
        public string CollectionName
        {
            get => _collectionName;
            set => SetProperty(ref _collectionName, value);
        }

        public string LocalizationKey { get; private set; }

        public object[] Params { get; private set; }

        /// <summary>
        /// Items start visible; IsWarning starts false.
        /// </summary>
        private bool _isVisible = true;
        public bool IsVisible
        {
            get => _isVisible;
            set => SetProperty(ref _isVisible, value);
        }

        private bool _isWarning;
        public bool IsWarning
        {
            get => _isWarning;
            set => SetProperty(ref _isWarning, value);
        }
        /// <summary>
        /// Starts as Visibility.Visible, the enum's zero value.
        /// </summary>
        private Visibility _optionVisibility;
        public Visibility OptionVisibility
        {
            get => _optionVisibility;
            set => SetProperty(ref _optionVisibility, value);
        }
        private int _visibilityFromId;
        public int VisibilityFromId
        {
            get => _visibilityFromId;
            set => SetProperty(ref _visibilityFromId, value);
        }

        private string _visibilityFromValues;
        public string VisibilityFromValues
        {
            get => _visibilityFromValues;
            set => SetProperty(ref _visibilityFromValues, value);
        }
    }
}
