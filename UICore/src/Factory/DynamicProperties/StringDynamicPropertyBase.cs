/*
 * String property whose only rule shortens values longer than MaxLength, applied to the value, the
 * default and the committed value alike. The constructor converts the length limits before the
 * value so that the initial text is already truncated. It sets Value, DefaultValue and OldValue to
 * the same default, so WasModified starts false.
 */
using System.Globalization;
using ResourcesLibrary;
using UI.Core.Localization;
using UI.Core.Helpers.Types;

namespace UI.Core.Factory.DynamicProperties
{
    public abstract class StringDynamicPropertyBase : DynamicPropertyBase<string>, ILocalizable
    {
        private int _minLength;
        public int MinLength
        {
            get => _minLength;
            set => SetProperty(ref _minLength, value);
        }

        private string _text;
        private int _maxLength;

        private StringDynamicPropertyBase()
        {
            // MaxLength is read when the rule runs; null and empty strings skip it. With MaxLength
            // 5, "abcdefgh" is stored as "abcde".
            ValidationRules.Add(new PropertyValidationRule<string>(v => !string.IsNullOrEmpty(v) && v.Length > MaxLength, v => v[..MaxLength]));
        }

        protected StringDynamicPropertyBase(string localizationKey, object defaultValue, object minLength, object maxLength) : this()
        {
            LocalizationKey = localizationKey;
            Text = Translator.Translate(localizationKey);
            MinLength = (int)TypeConverter.Convert(typeof(int), minLength);
            // MaxLength must be set before the values below, or they would be cut against the old
            // limit of zero.
            MaxLength = (int)TypeConverter.Convert(typeof(int), maxLength);
            Value = (string)TypeConverter.Convert(typeof(string), defaultValue);
            DefaultValue = (string)TypeConverter.Convert(typeof(string), defaultValue);
            // OldValue gets the same truncated default, so the property reads as unmodified.
            OldValue = (string)TypeConverter.Convert(typeof(string), defaultValue);
        }
        public string Text
        {
            get => _text;
            set => SetProperty(ref _text, value);
        }

        public int MaxLength
        {
            get => _maxLength;
            set => SetProperty(ref _maxLength, value);
        }

        public virtual string PropertyId => Id.ToString(CultureInfo.InvariantCulture);

        public virtual string LocalizationKey { get; private set; }

        public virtual object[] Params => new object[] 
        { 
            MinLength,
            MaxLength,
            DefaultValue
        };
    }
}
