using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using UI.Core.Factory.DynamicProperties;

namespace UI.Core.Converters
{
    /// <summary>
    /// Turns a list's properties into combo box items: the text is the property's value and the
    /// item value its id. Anything else, such as an already converted collection, passes through.
    /// </summary>
    public class ComboBoxItemsSourceConverter : IParameterConverter
    {
        public object Convert(object value, object parameter)
        {
            if (!(value is IEnumerable<DynamicPropertyBase> properties))
            {
                return value;
            }

            var items = new ObservableCollection<SelectableDynamicPropertyBase<int>>();
            foreach (var property in properties)
            {
                items.Add(new SelectableDynamicPropertyBase<int>(string.Empty, System.Convert.ToString(property.GetValue(), CultureInfo.InvariantCulture))
                {
                    Value = property.Id
                });
            }

            return items;
        }
    }
}
