using System.Windows;

namespace UI.Core.Converters
{
    /// <summary>
    /// Visible when the value is listed in the parameter, else Collapsed.
    /// </summary>
    public class ControlVisibilityConverter : IParameterConverter
    {
        public object Convert(object value, object parameter)
        {
            return ValueList.Contains(parameter, value) ? Visibility.Visible : Visibility.Collapsed;
        }
    }
}
