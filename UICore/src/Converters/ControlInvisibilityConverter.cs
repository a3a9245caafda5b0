using System.Windows;

namespace UI.Core.Converters
{
    /// <summary>
    /// Collapsed when the value is listed in the parameter, else Visible.
    /// </summary>
    public class ControlInvisibilityConverter : IParameterConverter
    {
        public object Convert(object value, object parameter)
        {
            return ValueList.Contains(parameter, value) ? Visibility.Collapsed : Visibility.Visible;
        }
    }
}
