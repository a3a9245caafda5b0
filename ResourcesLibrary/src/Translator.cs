namespace ResourcesLibrary
{
    public static class Translator
    {
        private static TranslatorBase _translator;

        public static void SetTranslator(TranslatorBase translator)
        {
            _translator = translator;
        }

        /// <summary>
        /// Serves both Translator.Translate(key) and key.Translate(); the key itself is the default.
        /// </summary>
        public static string Translate(this string key, string defaultValue = null)
        {
            // Elements without a label have no key to look up.
            if (_translator == null || key == null)
            {
                return defaultValue ?? key;
            }
            return _translator.TranslateLogic(key, defaultValue ?? key);
        }

        public static string TranslateTooltip(string key)
        {
            return Translate(key + ".Tooltip", string.Empty);
        }

        public static string TranslateDescription(string key)
        {
            return Translate(key + ".Description", string.Empty);
        }

        public static string TranslateWithUnits(string key, string units)
        {
            var text = Translate(key);
            return string.IsNullOrEmpty(units) ? text : $"{text} ({units})";
        }
    }
}
