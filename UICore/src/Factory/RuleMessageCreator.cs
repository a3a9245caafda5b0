/*
 * Translates a message key into a message and a title; the title uses the tooltip translation of
 * the same key. Any exception during translation is logged and gives two empty strings, so callers
 * always receive a pair.
 */
using NLog;
using System;
using System.Windows;
using UI.Core.Helpers.Types;

namespace UI.Core.Factory
{
    public class RuleMessageCreator : IRuleMessageCreator
    {
        private static Logger Log = LogManager.GetCurrentClassLogger();
        public (string message, string title) Create(string messageLocalizationKey, string rulePropertyLocalizationKey)
        {
            try
            {
                var message = ResourcesLibrary.Translator.Translate(messageLocalizationKey);
                var title = ResourcesLibrary.Translator.TranslateTooltip(messageLocalizationKey);

                return (message, title);

            }
            catch (Exception ex)
            {
                Log.Error(ex);
                return (string.Empty, string.Empty);
            }
        }
    }
}
