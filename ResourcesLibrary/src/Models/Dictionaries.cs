using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace ResourcesLibrary.Models
{
    /// <summary>
    /// One key-to-text dictionary per language, read from the .resx files of a folder:
    /// Localizations.resx is the invariant language ("iv"), Localizations.&lt;code&gt;.resx language &lt;code&gt;.
    /// </summary>
    public class Dictionaries
    {
        private const string Invariant = "iv";

        private readonly Dictionary<string, Dictionary<string, string>> _dictionaries = new Dictionary<string, Dictionary<string, string>>();

        public void InitDictionariesFromDirectory(string directoryPath)
        {
            foreach (var file in Directory.GetFiles(directoryPath, "Localizations*.resx"))
            {
                var name = Path.GetFileNameWithoutExtension(file);
                var dot = name.IndexOf('.');
                var code = dot < 0 ? Invariant : name[(dot + 1)..];
                _dictionaries[code] = XDocument.Load(file).Root
                    .Elements("data")
                    .ToDictionary(d => (string)d.Attribute("name"), d => (string)d.Element("value") ?? string.Empty);
            }
        }

        public Dictionary<string, string> GetDictionary(string twoLetterIsoLanguageName)
        {
            if (_dictionaries.TryGetValue(twoLetterIsoLanguageName, out var dictionary))
            {
                return dictionary;
            }
            return _dictionaries.TryGetValue(Invariant, out dictionary) ? dictionary : new Dictionary<string, string>();
        }
    }
}
