/*
 * Checks two translators, an embedded one and one that reads the shipped Configurations folder,
 * and the static Translator facade that forwards to whichever translator was set last. Each
 * translator is given a culture and a family name, and TranslateLogic returns the family's text
 * for the culture, a shared text, or the caller's default. The file-based translator only picks
 * its dictionary on Init, so the order of SetCulture and Init matters for it. The facade adds key
 * suffixes, units and fallbacks of its own, and these tests check them with a translator that
 * echoes what it is given.
 */
using System;
using System.Globalization;
using System.IO;
using System.Resources;
using ResourcesLibrary;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Every test that sets the global Translator facade belongs to this collection, so they never run in parallel.
    /// </summary>
    [Collection("Translator")]
    public class ResourcesLibraryTests
    {
        // The shipped family folder: <repo>/ResourcesLibrary/src/Configurations.
        private static string ConfigurationsFolder()
        {
            // Precondition: the tests run somewhere below the repository folder. The loop climbs
            // one parent at a time from the test binaries' folder until it finds a
            // ResourcesLibrary subfolder.
            var dir = new DirectoryInfo(AppContext.BaseDirectory);
            while (!Directory.Exists(Path.Combine(dir.FullName, "ResourcesLibrary")))
            {
                dir = dir.Parent;
            }
            return Path.Combine(dir.FullName, "ResourcesLibrary", "src", "Configurations");
        }

        /// <summary>
        /// InlineData cannot hold a CultureInfo, so the empty name in the cases stands for
        /// CultureInfo.InvariantCulture. The expected values show that it resolves to the English
        /// texts.
        /// </summary>
        private static CultureInfo Culture(string name) => name == "" ? CultureInfo.InvariantCulture : new CultureInfo(name);

        [Theory]
        [InlineData("de", "FWD", "Frontantrieb")]
        [InlineData("", "FWD", "Front-wheel drive")]
        [InlineData("de", "FileUploaded", "File uploaded.")]
        [InlineData("de", "NoSuchKey", "fallback")]
        public void Embedded_family_then_StaticLoc_then_default(string culture, string key, string expected)
        {
            // SetCulture comes before Init. "de" finds "FWD" in the family's German set.
            // "FileUploaded" is missing there but still resolves to the English "File uploaded.",
            // and an unknown key gives the default argument.
            var translator = new EmbededTranslator();
            translator.SetCulture(Culture(culture));
            translator.Init("FMB");

            Assert.Equal(expected, translator.TranslateLogic(key, "fallback"));
        }

        [Fact]
        public void Embedded_unknown_family_fails_on_first_lookup()
        {
            var translator = new EmbededTranslator();
            // Init with an unknown family does not throw. The missing resource only shows as
            // MissingManifestResourceException on the first lookup.
            translator.Init("NoSuchFamily");

            Assert.Throws<MissingManifestResourceException>(() => translator.TranslateLogic("FWD", "fallback"));
        }

        [Theory]
        [InlineData("de", "Frontantrieb")]
        [InlineData("", "Front-wheel drive")]
        [InlineData("fr", "Front-wheel drive")]
        public void File_translator_culture_set_before_Init_picks_the_dictionary(string culture, string expected)
        {
            // "fr" gets the English text, just as the invariant culture does. "FileUploaded" and
            // unknown keys resolve the same way for every culture.
            var translator = new FileBasedTranslator(ConfigurationsFolder());
            translator.SetCulture(Culture(culture));
            translator.Init("FMB");

            Assert.Equal(expected, translator.TranslateLogic("FWD", "fallback"));
            Assert.Equal("File uploaded.", translator.TranslateLogic("FileUploaded", "fallback"));
            Assert.Equal("fallback", translator.TranslateLogic("NoSuchKey", "fallback"));
        }

        [Fact]
        public void File_translator_culture_set_after_Init_waits_for_next_Init()
        {
            // A culture set after Init does not change lookups, so "FWD" still gives English. Only
            // the next Init reloads with German.
            var translator = new FileBasedTranslator(ConfigurationsFolder());
            translator.Init("FMB");
            translator.SetCulture(new CultureInfo("de"));

            Assert.Equal("Front-wheel drive", translator.TranslateLogic("FWD", "fallback"));
            translator.Init("FMB");
            Assert.Equal("Frontantrieb", translator.TranslateLogic("FWD", "fallback"));
        }

        [Fact]
        public void Facade_translates_through_the_active_translator()
        {
            var translator = new EmbededTranslator();
            translator.SetCulture(new CultureInfo("de"));
            translator.Init("FMB");
            // SetTranslator installs the translator process-wide, and both Translator.Translate
            // and the string extension go through it. A missing key comes back as the key itself.
            // TranslateWithUnits appends " (units)" in brackets, or nothing when the units are
            // null.
            Translator.SetTranslator(translator);

            Assert.Equal("Frontantrieb", Translator.Translate("FWD"));
            Assert.Equal("Allradantrieb", "AWD".Translate());
            Assert.Equal("NoSuchKey", "NoSuchKey".Translate());
            Assert.Equal("Heckantrieb (km/h)", Translator.TranslateWithUnits("RWD", "km/h"));
            Assert.Equal("Heckantrieb", Translator.TranslateWithUnits("RWD", null));
            // An element without a label has no key.
            Assert.Null(Translator.Translate(null));
        }

        [Fact]
        public void Facade_tooltip_and_description_keys_with_empty_default()
        {
            // The echo shows that the facade asks for "<key>.Tooltip" and "<key>.Description" with
            // an empty default, and that it passes a given default on unchanged.
            Translator.SetTranslator(new EchoTranslator());

            Assert.Equal("Speed.Tooltip|", Translator.TranslateTooltip("Speed"));
            Assert.Equal("Speed.Description|", Translator.TranslateDescription("Speed"));
            Assert.Equal("Speed|Default", "Speed".Translate("Default"));
        }

        [Fact]
        public void Facade_without_translator_returns_default_or_key()
        {
            // With no translator set, the fallback is used: the key, or the default where one is
            // given. A tooltip therefore gives its empty default, and units are still appended.
            Translator.SetTranslator(null);

            Assert.Equal("Speed", Translator.Translate("Speed"));
            Assert.Equal("Default", "Speed".Translate("Default"));
            Assert.Equal("", Translator.TranslateTooltip("Speed"));
            Assert.Equal("Speed (km/h)", Translator.TranslateWithUnits("Speed", "km/h"));
        }

        [Theory]
        [InlineData("", "English")]
        [InlineData("fr", "Français")]
        public void LanguageInfo_names(string culture, string expected)
        {
            // Create gives the language name: the invariant culture gives "English" and "fr" gives
            // "Français".
            Assert.Equal(expected, LanguageInfo.Create(Culture(culture)).Name);
        }

        /// <summary>Shows which key and default the facade passes on.</summary>
        private class EchoTranslator : TranslatorBase
        {
            /// <summary>
            /// Init and SetCulture do nothing here, so each lookup only echoes "key|default".
            /// </summary>
            public override void Init(string familyName) { }

            public override void SetCulture(CultureInfo culture) { }

            public override string TranslateLogic(string key, string defaultValue) => key + "|" + defaultValue;
        }
    }
}
