namespace UI.Core.Converters.ConfigurationConverters
{
    /// <summary>
    /// Leaves the value unchanged both ways.
    /// </summary>
    public class DefaultConverter : IConfigurationConverter
    {
        public object ConvertTo(object value)
        {
            return value;
        }

        public object ConvertBack(object value)
        {
            return value;
        }
    }
}
