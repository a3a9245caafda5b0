using System;
using System.Globalization;

namespace UI.Core.Helpers.Types
{
    /// <summary>
    /// Converts loosely typed values, such as XML text or decimal limits, in the invariant
    /// culture. Null or empty text gives null for a reference type and the default of a value
    /// type; a value out of the target's range throws.
    /// </summary>
    public static class TypeConverter
    {
        public static object Convert(Type targetType, object value)
        {
            if (value == null || value is string text && text.Length == 0)
            {
                return targetType.IsValueType ? Activator.CreateInstance(targetType) : null;
            }

            if (targetType.IsInstanceOfType(value))
            {
                return value;
            }

            if (targetType.IsEnum)
            {
                return value is string name
                    ? Enum.Parse(targetType, name, true)
                    : Enum.ToObject(targetType, value);
            }

            return System.Convert.ChangeType(value, targetType, CultureInfo.InvariantCulture);
        }
    }
}
