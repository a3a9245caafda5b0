using System.Globalization;

namespace ResourcesLibrary
{
    public abstract class TranslatorBase
    {
        public abstract void Init(string familyName);

        public abstract void SetCulture(CultureInfo culture);

        public abstract string TranslateLogic(string key, string defaultValue);
    }
}
