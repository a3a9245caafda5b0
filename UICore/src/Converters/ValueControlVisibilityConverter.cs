using System.Linq;
using System.Windows;
using UI.Core.Factory;

namespace UI.Core.Converters
{
    /// <summary>
    /// The parameter is a whole rule such as "12:1 AND 15:0 OR 3:2"; it is evaluated against the
    /// current vault values of every id it names, not only the value that changed. AND binds
    /// tighter than OR.
    /// </summary>
    public class ValueControlVisibilityConverter : IParameterConverter
    {
        public object Convert(object value, object parameter)
        {
            return Evaluate((string)parameter) ? Visibility.Visible : Visibility.Collapsed;
        }

        internal static bool Evaluate(string expression)
        {
            return expression.Replace(" ", "")
                .Split("OR")
                .Any(alternative => alternative.Split("AND").All(IsMet));
        }

        /// <summary>
        /// A term that is not "id:value", or whose id is not in the vault, is not met.
        /// </summary>
        private static bool IsMet(string term)
        {
            var parts = term.Split(':');
            if (parts.Length != 2 || !int.TryParse(parts[0], out var id))
            {
                return false;
            }

            var property = PropertyVault.Default.GetProperty(id);
            return property.IsSuccess && ValueList.Contains(parts[1], property.Value.GetValue());
        }
    }
}
