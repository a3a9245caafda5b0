/*
 * Generic property model that keeps a current value, a default and a last committed value, and
 * checks each assignment against an ordered list of rules that can replace it. Callers work
 * through the non-generic base with object values: UpdateValue and CommitValue turn input into T
 * with TypeConverter and then the Converter, and GetValue runs the Converter in reverse.
 * Dependency callbacks fire only when a value is stored unchanged by the rules. WasModified
 * compares the current value with the committed one; Commit and CommitValue bring the two back
 * into line.
 */
using System;
using System.Collections.ObjectModel;
using WPF.Base;
using UI.Core.Converters.ConfigurationConverters;
using UI.Core.Helpers.Types;

namespace UI.Core.Factory.DynamicProperties
{
    /// <summary>
    /// Pairs a test with a callback that supplies the value to store in place of any input that
    /// passes the test.
    /// </summary>
    public class PropertyValidationRule<T>
    {
        public Predicate<T> Predicate
        {
            get;
        }
        public Func<T, T> ValidValueCallback
        {
            get;
        }
        public PropertyValidationRule(Predicate<T> predicate, Func<T, T> validValueCallback)
        {
            Predicate = predicate;
            ValidValueCallback = validValueCallback;
        }
    }
    public abstract partial class DynamicPropertyBase<T> : DynamicPropertyBase, IEquatable<DynamicPropertyBase<T>>
    {
        private T _value;
        public ObservableCollection<PropertyValidationRule<T>> ValidationRules
        {
            get;
        }
        public ObservableCollection<Action<object>> Dependencies
        {
            get;
        }
        public T Value
        {
            get => _value;
            set
            {
                // Rules are tried in list order, and the first match stores the callback's result
                // and returns, so dependencies are not called for a replaced value. For example,
                // with a minimum-0 rule, setting -5 stores 0 and notifies nobody.
                foreach (var rule in ValidationRules)
                {
                    if (rule.Predicate(value))
                    {
                        SetProperty(ref _value, rule.ValidValueCallback(value));
                        return;
                    }
                }
                // Dependencies receive the incoming value before it is stored, and only when no
                // rule matched.
                foreach (var dependency in Dependencies)
                {
                    dependency(value);
                }
                SetProperty(ref _value, value);
            }
        }
        private T _defaultValue;
        public T DefaultValue
        {
            get => _defaultValue;
            set
            {
                // The default goes through the same rules but never notifies dependencies.
                foreach (var rule in ValidationRules)
                {
                    if (rule.Predicate(value))
                    {
                        SetProperty(ref _defaultValue, rule.ValidValueCallback(value));
                        return;
                    }
                }
                SetProperty(ref _defaultValue, value);
            }
        }
        public override void AddDependency(Action<object> dependency)
        {
            Dependencies.Add(dependency);
        }
        private T _oldValue;
        public T OldValue
        {
            get => _oldValue;
            set
            {
                // Unlike DefaultValue, this setter also calls every dependency when no rule
                // matches, so Commit and CommitValue notify dependencies a second time.
                foreach (var rule in ValidationRules)
                {
                    if (rule.Predicate(value))
                    {
                        SetProperty(ref _oldValue, rule.ValidValueCallback(value));
                        return;
                    }
                }
                foreach (var dependency in Dependencies)
                {
                    dependency(value);
                }
                SetProperty(ref _oldValue, value);
            }
        }
        private bool _isReadOnly;
        public bool IsReadonly
        {
            get => _isReadOnly;
            set => SetProperty(ref _isReadOnly, value);
        }
        private readonly DefaultConverter _defaultConverter = new DefaultConverter();
        protected DynamicPropertyBase()
        {
            ValidationRules = new ObservableCollection<PropertyValidationRule<T>>();
            Dependencies = new ObservableCollection<Action<object>>();
            // Every instance starts with its own DefaultConverter, which can be replaced through
            // the base's Converter property.
            Converter = _defaultConverter;
        }
        /// <summary>
        /// Uses object.Equals, so boxed value types compare by value. The result stays false after
        /// Commit until Value changes.
        /// </summary>
        public override bool WasModified => !Equals(Value, OldValue);
        public override void ResetToDefault()
        {
            // Read-only properties ignore resets.
            if (IsReadonly)
            {
                return;
            }
            // The default passes through Converter.ConvertTo and then through the Value setter's
            // rules and dependencies, just as UpdateValue input does.
            Value = (T)Converter.ConvertTo(DefaultValue);
            // Raises a change notice named after this method so that listeners can tell a reset
            // from an ordinary edit.
            OnPropertyChanged(nameof(ResetToDefault));
        }
        public override void ResetToDefault(object defaultValue)
        {
            // The new default is stored even when the property is read-only; only the value reset
            // that follows is skipped.
            DefaultValue = (T)TypeConverter.Convert(typeof(T), defaultValue);
            ResetToDefault();
        }
        public override object GetValue()
        {
            return Converter.ConvertBack(Value);
        }

        public override void UpdateValue(object value)
        {
            if (IsReadonly)
            {
                return;
            }
            // Input is converted in two steps: first to T by TypeConverter, then through
            // Converter.ConvertTo, and finally through the setter's rules.
            var actualValue = (T)TypeConverter.Convert(typeof(T), value);
            Value = (T)Converter.ConvertTo(actualValue);
        }

        public override void Commit()
        {
            OldValue = Value;
        }

        /// <summary>
        /// Ignores IsReadonly. Value and OldValue receive the same converted value through the same
        /// rules, so WasModified reads false afterwards.
        /// </summary>
        public override void CommitValue(object value)
        {
            var actualValue = (T)TypeConverter.Convert(typeof(T), value);
            var currentValue = (T)Converter.ConvertTo(actualValue);
            Value = currentValue;
            OldValue = currentValue;
        }
    }

    /// <summary>
    /// Non-generic root that lets callers hold properties of any T and drive them with object
    /// values; Id and Converter are shared by all of them.
    /// </summary>
    public abstract class DynamicPropertyBase : Model
    {
        private int _id;
        public int Id
        {
            get => _id;
            set => SetProperty(ref _id, value);
        }
        private IConfigurationConverter _converter;
        public IConfigurationConverter Converter
        {
            get => _converter;
            set => SetProperty(ref _converter, value);
        }

        public abstract void AddDependency(Action<object> dependency);

        public abstract object GetValue();
        public abstract void ResetToDefault();
        public abstract void ResetToDefault(object defaultValue);
        public abstract void Commit();
        public abstract void CommitValue(object value);
        public abstract void UpdateValue(object value);
        public abstract bool WasModified
        {
            get;
        }
    }
}
