namespace UI.Core.Converters.ConfigurationConverters
{
    /// <summary>
    /// Transforms a property's value on the way in (ConvertTo) and on the way out (ConvertBack).
    /// </summary>
    public interface IConfigurationConverter
    {
        object ConvertTo(object value);

        object ConvertBack(object value);
    }
}
