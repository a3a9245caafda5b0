namespace UI.Core.Converters
{
    /// <summary>
    /// Gives Disabled: true when the value is listed in the parameter, else false.
    /// </summary>
    public class DisableControlConverter : IParameterConverter
    {
        public object Convert(object value, object parameter)
        {
            return ValueList.Contains(parameter, value);
        }
    }
}
