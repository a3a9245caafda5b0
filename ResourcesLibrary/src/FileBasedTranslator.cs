/*
 * Translates keys using string dictionaries loaded from files under a root directory, one folder
 * per family name. Init loads the family's files and picks the dictionary for the current
 * culture's two-letter language code. TranslateLogic reads only that chosen dictionary, so Init
 * must run before any translation.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using ResourcesLibrary.Models;

namespace ResourcesLibrary
{
    public class FileBasedTranslator : TranslatorBase
    {
        private readonly string _path;
        private readonly Dictionaries _dictionaries;
        private Dictionary<string, string> _currentDictionary;
        private CultureInfo _currentCulture;

        public FileBasedTranslator(string path)
        {
            _path = path;
            _dictionaries = new Dictionaries();
        }

        public override void Init(string familyName)
        {
            // For root "data" and family "Foo", files are loaded from data/Foo/localization.
            _dictionaries.InitDictionariesFromDirectory(Path.Combine(_path, familyName, "localization"));
            if (_currentCulture == null)
            {
                SetCulture(CultureInfo.InvariantCulture);
            }
            // The dictionary is chosen only here, so a later SetCulture takes effect after the
            // next Init. For the invariant culture, the key is "iv".
            _currentDictionary = _dictionaries.GetDictionary(_currentCulture.TwoLetterISOLanguageName);
        }

        public override void SetCulture(CultureInfo culture)
        {
            _currentCulture = culture;
        }

        public override string TranslateLogic(string key, string defaultValue)
        {
            // A key that is not in the dictionary falls back to StaticLoc's string, then to
            // defaultValue.
            return _currentDictionary.TryGetValue(key, out var result) ? result : StaticLoc.ResourceManager.GetString(key) ?? defaultValue;
        }
    }
}
