using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using UI.Core.Factory.DynamicProperties;
using TypeConverter = UI.Core.Helpers.Types.TypeConverter;

namespace UI.Core.Factory.Controls
{
    /// <summary>
    /// Labelled control choosing one of the options in Collection; the subclasses keep the set of
    /// values the property may take.
    /// </summary>
    /// <typeparam name="T">Type of an option value.</typeparam>
    public abstract class CollectionControlBase<T> : LabeledControlBase
    {
        /// <summary>
        /// A list rather than a set: a value added twice stays allowed until it is removed twice.
        /// </summary>
        private readonly List<T> _allowedValues = new List<T>();
        private ObservableCollection<SelectableDynamicPropertyBase<T>> _collection;

        protected CollectionControlBase()
        {
            Collection = new ObservableCollection<SelectableDynamicPropertyBase<T>>();
        }

        /// <summary>
        /// Assigning a new collection notifies bindings only; handlers attached to the previous
        /// collection are not moved to it.
        /// </summary>
        public ObservableCollection<SelectableDynamicPropertyBase<T>> Collection
        {
            get => _collection;
            set => SetProperty(ref _collection, value);
        }

        /// <summary>
        /// Resets the property to its default when its value is neither allowed nor one of the
        /// current options (a replaced Collection does not update the allowed values). No allowed
        /// values means no limit.
        /// </summary>
        public override void UpdateAllowed()
        {
            if (Property == null || _allowedValues.Count == 0)
            {
                return;
            }

            var value = (T)TypeConverter.Convert(typeof(T), Property.GetValue());

            if (!_allowedValues.Contains(value) && !Collection.Any(x => EqualityComparer<T>.Default.Equals(x.Value, value)))
            {
                Property.ResetToDefault();
            }
        }

        /// <summary>
        /// Needs no property yet, so allowed values can be added before the property is assigned.
        /// </summary>
        protected void AddAllowedValue(T value)
        {
            _allowedValues.Add(value);
        }

        protected void RemoveAllowedValue(T value)
        {
            _allowedValues.Remove(value);
        }
    }
}
