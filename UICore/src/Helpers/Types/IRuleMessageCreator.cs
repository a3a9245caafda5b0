/*
 * Produces a rule's message and title from two localization keys.
 */
namespace UI.Core.Helpers.Types
{
    public interface IRuleMessageCreator
    {
        (string message, string title) Create(string messageLocalizationKey, string rulePropertyLocalizationKey);
    }
}
