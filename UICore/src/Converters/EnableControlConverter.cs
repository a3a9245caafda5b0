namespace UI.Core.Converters
{
    /// <summary>
    /// Gives Disabled: false when the value is listed in the parameter, else true.
    /// </summary>
    public class EnableControlConverter : IParameterConverter
    {
        public object Convert(object value, object parameter)
        {
            return !ValueList.Contains(parameter, value);
        }
    }
}
