/*
 * Numeric property whose value and default are clamped between MinValue and MaxValue by two
 * validation rules added in the constructor. The object-based constructor turns loosely typed
 * settings into T, and treats decimal.MinValue and decimal.MaxValue as "no limit", replacing them
 * with T's own range read by reflection. Both constructors set the limits before Value and
 * DefaultValue, so the initial value is already clamped. It also carries an increment, a font
 * size, and localized text taken from the localization key.
 */
using System;
using System.Globalization;
using System.Reflection;
using ResourcesLibrary;
using UI.Core.Converters.ConfigurationConverters;
using UI.Core.Localization;
using UI.Core.Helpers.Types;

namespace UI.Core.Factory.DynamicProperties
{
    public abstract class NumericDynamicPropertyBase<T> : DynamicPropertyBase<T>, ILocalizable where T : IComparable
    {
        private T _increment;
        private T _minValue;
        private T _maxValue;
        private T _fontSize;
        private string _text;
        public T Increment
        {
            get => _increment;
            set => SetProperty(ref _increment, value);
        }
        public T MinValue
        {
            get => _minValue;
            set => SetProperty(ref _minValue, value);
        }
        public T MaxValue
        {
            get => _maxValue;
            set => SetProperty(ref _maxValue, value);
        }
        public T FontSize
        {
            get => _fontSize;
            set => SetProperty(ref _fontSize, value);
        }
        /// <summary>
        /// Read once for each closed generic type from T's public static MinValue and MaxValue
        /// fields. A T without such fields makes the static initializer throw when the type is
        /// first used.
        /// </summary>
        public static readonly T GenericMaxValue = ReadStaticField("MaxValue");
        public static readonly T GenericMinValue = ReadStaticField("MinValue");
        private static T ReadStaticField(string name)
        {
            FieldInfo field = typeof(T).GetField(name, BindingFlags.Public | BindingFlags.Static);
            if (field == null)
                throw new InvalidOperationException(
                    "Invalid type argument for NumericUpDown<T>: " + typeof(T).Name);
            return (T)field.GetValue(null);
        }
        protected NumericDynamicPropertyBase()
        {
            // The rules read _minValue and _maxValue when they run, so later changes to the limits
            // affect later assignments. With min 0 and max 10, setting 12 stores 10 and setting -3
            // stores 0. Because the minimum rule comes first, a value below min always becomes
            // min.
            ValidationRules.Add(new PropertyValidationRule<T>(v => v.CompareTo(_minValue) < 0, _ => _minValue));
            ValidationRules.Add(new PropertyValidationRule<T>(v => v.CompareTo(_maxValue) > 0, _ => _maxValue));
        }

        protected NumericDynamicPropertyBase(string localizationKey, object value, object increment, object minValue, object maxValue, object fontSize) : this()
        {
            LocalizationKey = localizationKey;
            Text = Translator.Translate(localizationKey);
            Increment = (T)TypeConverter.Convert(typeof(T), increment);
            // minValue and maxValue are unboxed as decimal, so they must arrive as boxed decimals.
            // For a byte property, a maxValue of decimal.MaxValue becomes 255.
            MinValue = (T)TypeConverter.Convert(typeof(T), (decimal)minValue == decimal.MinValue ? GenericMinValue : minValue);
            MaxValue = (T)TypeConverter.Convert(typeof(T), (decimal)maxValue == decimal.MaxValue ? GenericMaxValue : maxValue);
            Value = (T)TypeConverter.Convert(typeof(T), value);
            // OldValue is not set here, so WasModified compares against default(T) until Commit or
            // CommitValue runs.
            DefaultValue = (T)TypeConverter.Convert(typeof(T), value);
            FontSize = (T)TypeConverter.Convert(typeof(T), fontSize);
        }

        /// <summary>
        /// The typed overload skips conversion and the sentinel handling, but still sets the limits
        /// before the value.
        /// </summary>
        protected NumericDynamicPropertyBase(string localizationKey, T value, T increment, T minValue, T maxValue, T fontSize) : this()
        {
            LocalizationKey = localizationKey;
            Text = Translator.Translate(localizationKey);
            Increment = increment;
            MinValue = minValue;
            MaxValue = maxValue;
            Value = value;
            DefaultValue = value;
            FontSize = fontSize;
        }

        public string Text
        {
            get => _text;
            set => SetProperty(ref _text, value);
        }

        public virtual string PropertyId => Id.ToString(CultureInfo.InvariantCulture);

        public virtual string LocalizationKey { get; private set; }

        /// <summary>
        /// Builds a new array on each read, holding the minimum, maximum and default in that order.
        /// </summary>
        public virtual object[] Params => new object[]
        {
            MinValue,
            MaxValue,
            DefaultValue
        };
    }
}
