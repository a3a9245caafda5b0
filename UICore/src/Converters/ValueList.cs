using System.Globalization;
using System.Linq;

namespace UI.Core.Converters
{
    internal static class ValueList
    {
        /// <summary>
        /// True when the value, as invariant text, is one of the comma-separated entries; spaces
        /// around entries are ignored.
        /// </summary>
        internal static bool Contains(object values, object value)
        {
            var text = System.Convert.ToString(value, CultureInfo.InvariantCulture);
            return (values as string ?? string.Empty).Split(',').Any(v => v.Trim() == text);
        }
    }
}
