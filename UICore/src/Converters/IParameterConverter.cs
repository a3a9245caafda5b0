namespace UI.Core.Converters
{
    /// <summary>
    /// Turns a published value into the value of a target property; parameter is the rule that
    /// the subscriber passed.
    /// </summary>
    public interface IParameterConverter
    {
        object Convert(object value, object parameter);
    }
}
