using System;
using System.Globalization;
using System.Linq;
using ResourcesLibrary;

// Translate embedded <family> <culture> <key>...
// Translate file <folder> <family> <culture> <key>...
// <culture> is a culture name such as de, or iv for the invariant language.
var first = args.FirstOrDefault() == "file" ? 2 : 1;
if (args.Length < first + 3 || (args[0] != "embedded" && args[0] != "file"))
{
    Console.Error.WriteLine("usage: Translate embedded <family> <culture> <key>...\n       Translate file <folder> <family> <culture> <key>...");
    return 2;
}

try
{
    TranslatorBase translator = args[0] == "file" ? new FileBasedTranslator(args[1]) : new EmbededTranslator();
    var culture = args[first + 1];
    translator.SetCulture(culture == "iv" ? CultureInfo.InvariantCulture : CultureInfo.GetCultureInfo(culture));
    translator.Init(args[first]);
    Translator.SetTranslator(translator);

    foreach (var key in args.Skip(first + 2))
    {
        Console.WriteLine(key.Translate());
    }
    return 0;
}
catch (Exception e)
{
    // A missing folder, or an unknown family (found on the first lookup).
    Console.Error.WriteLine(e.Message);
    return 1;
}
