/*
 * Pairs a culture with a display name for listing languages. The invariant culture is shown as
 * "English", and any other culture uses its native name with the first letter capitalized.
 */
using System.Globalization;

namespace ResourcesLibrary
{
    public class LanguageInfo
    {
        public string Name { get; private set; }

        public CultureInfo Culture { get; private set; }

        private LanguageInfo(string name, CultureInfo culture)
        {
            Name = name;
            Culture = culture;
        }

        public static LanguageInfo Create(CultureInfo culture)
        {
            // The invariant culture has no language-specific native name, so a fixed label is used
            // instead.
            if (culture.Equals(CultureInfo.InvariantCulture))
                return new LanguageInfo("English", culture);
            return new LanguageInfo(FormatLanguageName(culture.NativeName), culture);
        }

        private static string FormatLanguageName(string name)
        {
            // The name must be non-empty. For example, "français" becomes "Français", and the rest
            // of the name is kept as it is.
            var start = name.Substring(0, 1).ToUpper();
            return start + name[1..];
        }
    }
}
