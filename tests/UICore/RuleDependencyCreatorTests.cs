/*
 * Tests RuleDependencyCreator, whose Create methods each return a callback that takes a source
 * value and then changes a target property or sends a Messenger notification. Less-than, more-than
 * and sum rules set the target's limits. Value rules compare the source against a list of numbers
 * and ranges. On a match, while the rule property holds the given value, they send an info message
 * or a yes/no question, and the answer to the question runs the listed actions.
 */
using System.Collections.Generic;
using System.Globalization;
using Configuration.Generator.Shared.XmlModels;
using ResourcesLibrary;
using UI.Core.Communication.Events.Notification;
using UI.Core.EventMessenger;
using UI.Core.Factory;
using UI.Core.Factory.DynamicProperties;
using Xunit;

namespace Tests.UICore
{
    // Ids 93xx; see PropertyVaultTests for the collection.
    [Collection("Translator")]
    public class RuleDependencyCreatorTests
    {
        /// <summary>
        /// xUnit builds a new test class instance for each test, so each test gets its own creator.
        /// </summary>
        private readonly RuleDependencyCreator _creator = new RuleDependencyCreator(new RuleMessageCreator());

        [Fact]
        public void Less_and_more_than_rules_set_the_limits()
        {
            var target = new Int32DynamicProperty(new UiControl());

            _creator.CreateFromLessThan(target)(40);
            _creator.CreateFromMoreThan(target)("10");
            // The text "10" is accepted as a number, while text that is not a number leaves the
            // earlier maximum of 40 in place.
            _creator.CreateFromLessThan(target)("not a number");

            Assert.Equal(40, target.MaxValue);
            Assert.Equal(10, target.MinValue);
        }

        [Theory]
        [InlineData("20", 30, 70)]
        [InlineData("70", 40, 70)]
        public void Sum_rule_lowers_the_maximum(string value, int source, int expectedMax)
        {
            var target = new Int32DynamicProperty(new UiControl { Default = value });

            // The rows fit 100 minus the source, but not below the target's own value: 100 − 30
            // gives 70, which is above 20, while 100 − 40 gives 60, which is under 70, so the
            // maximum stays 70.
            _creator.CreateFromSum("100", new RuleDependence(), target)(source);

            Assert.Equal(expectedMax, target.MaxValue);
        }

        [Fact]
        public void Value_rule_without_yes_actions_sends_an_info_message()
        {
            Translator.SetTranslator(null);
            var messages = new List<MessageNotificationEventArgs>();
            Messenger.Instance.Subscribe<MessageNotificationEventArgs>(messages.Add);
            var ruleProperty = new Int32DynamicProperty(new UiControl { Default = "1" });
            // "5, 10-20" lists a single value and a range; the first argument "1" is compared with
            // the rule property's value.
            var rule = _creator.CreateFromValue("1", new RuleDependence { Value = "5, 10-20", Message = "RuleTest.Info" }, ruleProperty);

            // 7 misses the list, while 15 and 5 hit it. Once the rule property holds 2 instead of
            // 1, the hit on 5 sends nothing, so two messages in all. Without a translator, each
            // message is the key plus a newline.
            rule(7);
            rule(15);
            rule(5);
            ruleProperty.UpdateValue(2);
            rule(5);

            Assert.Equal(2, messages.Count);
            Assert.All(messages, m => Assert.Equal((MessageType.Info, "RuleTest.Info\n"), (m.Type, m.Message)));
        }

        [Fact]
        public void Value_rule_question_runs_the_yes_or_the_no_actions()
        {
            var questions = new List<CallbackNotificationEventArgs>();
            Messenger.Instance.Subscribe<CallbackNotificationEventArgs>(questions.Add);
            var vault = PropertyVault.Default;
            var ruleProperty = vault.GenerateProperty(9301, new UiControl(), "1");
            var crossSet = vault.GenerateProperty(9302, new UiControl(), "0");
            var crossReset = vault.GenerateProperty(9303, new UiControl(), "4");
            // 9303 is moved off its default of 4, so the CrossReset action has a visible change to
            // undo.
            vault.UpdateProperty(9303, 9);
            var dependence = new RuleDependence
            {
                Value = "3",
                Message = "RuleTest.Question",
                YesActions = new List<RuleAction>
                {
                    new RuleAction { Type = ActionType.SetValue, Value = "5" },
                    null,
                    new RuleAction { Type = ActionType.CrossSetValue, ParameterId = 9302, Value = "8" },
                    new RuleAction { Type = ActionType.CrossReset, ParameterId = 9303 }
                },
                NoActions = new List<RuleAction> { new RuleAction { Type = ActionType.Reset } }
            };

            // Source 3 matches "3" and the rule property holds 1, so a question is sent; the null
            // entry in YesActions is passed over when Yes runs.
            _creator.CreateFromValue("1", dependence, ruleProperty)(3);
            var question = Assert.Single(questions);

            question.OnYes(question.Details);
            Assert.Equal((5, 8, 4), ((int)ruleProperty.GetValue(), (int)crossSet.GetValue(), (int)crossReset.GetValue()));

            // No runs the Reset action, taking the rule property from 5 back to its default of 1.
            question.OnNo();
            Assert.Equal(1, ruleProperty.GetValue());
        }

        [Fact]
        public void Rule_message_is_the_translation_and_the_title_its_tooltip()
        {
            var translator = new EmbededTranslator();
            translator.SetCulture(new CultureInfo("de"));
            translator.Init("FMB");
            Translator.SetTranslator(translator);
            try
            {
                // The German translation of the FWD key comes back first, and the second value is
                // empty for "9301". The finally block clears the translator for the other tests of
                // the shared collection.
                Assert.Equal(("Frontantrieb", ""), new RuleMessageCreator().Create("FWD", "9301"));
            }
            finally
            {
                Translator.SetTranslator(null);
            }
        }
    }
}
