/*
 * Looks up translated strings in resources embedded in the library's assembly, choosing one
 * resource set per family name. Init binds the resource manager, and SetCulture chooses the
 * culture it reads with. TranslateLogic falls back to the shared StaticLoc resources and then to
 * the caller's default.
 */
using System.Globalization;
using System.Resources;
using static System.Reflection.Assembly;

namespace ResourcesLibrary
{
    public class EmbededTranslator : TranslatorBase
    {
        private ResourceManager _resourceManager;
        private CultureInfo _currentCulture;

        public override void Init(string familyName)
        {
            // The resources are read from the assembly that defines Translator. For family "Foo",
            // the base name becomes
            // "ResourcesLibrary.Configurations.Foo.localization.Localizations".
            _resourceManager = new ResourceManager(
                $"ResourcesLibrary.Configurations.{familyName}.localization.Localizations",
                GetAssembly(typeof(Translator)))
            {
                IgnoreCase = true,
            };

            // A culture set before Init is kept, so SetCulture may be called first.
            if (_currentCulture == null)
            {
                SetCulture(CultureInfo.InvariantCulture);
            }
        }

        public override void SetCulture(CultureInfo culture)
        {
            _currentCulture = culture;
        }

        public override string TranslateLogic(string key, string defaultValue)
        {
            // If Init has not run yet, lookups go to StaticLoc's resources.
            var result = (_resourceManager ?? StaticLoc.ResourceManager).GetString(key, _currentCulture);
            // A missing or empty entry falls back to StaticLoc's default-culture string, then to
            // defaultValue.
            if (string.IsNullOrEmpty(result))
            {
                return StaticLoc.ResourceManager.GetString(key) ?? defaultValue;
            }
            return result;
        }
    }
}
