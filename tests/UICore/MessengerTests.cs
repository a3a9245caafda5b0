/*
 * Exercises the shared Messenger. A source registered under a numeric id pushes its property value
 * into the named property of each subscriber of that id, both when the subscription is made and on
 * every change. On the way the value goes through an optional source-side converter and then a
 * subscriber-side converter with its parameter. Further tests cover vault properties as sources, a
 * list and a scalar sharing one id, typed Send/Subscribe messages, the AND/OR value rule
 * expression read from the vault, and TypeConverter under a foreign culture.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using Configuration.Generator.Shared.XmlModels;
using UI.Core.Communication.Events.Notification;
using UI.Core.Converters;
using UI.Core.EventMessenger;
using UI.Core.Factory;
using UI.Core.Factory.DynamicProperties;
using UI.Core.Helpers.Types;
using WPF.Base;
using Xunit;

namespace Tests.UICore
{
    // Ids 92xx and 94xx; see PropertyVaultTests for the collection.
    [Collection("Translator")]
    public class MessengerTests
    {
        /// <summary>
        /// The Messenger picks up changes made through SetProperty after Register, as the change of
        /// Number to 5 in the next test shows.
        /// </summary>
        private sealed class Source : Model
        {
            private int _number;
            public int Number
            {
                get => _number;
                set => SetProperty(ref _number, value);
            }
        }

        private sealed class Target
        {
            public object Value { get; set; }
            public bool Disabled { get; set; }
        }

        private sealed class Doubling : IParameterConverter
        {
            public object Convert(object value, object parameter) => (int)value * 2;
        }

        private sealed class Tagging : IParameterConverter
        {
            public object Convert(object value, object parameter) => $"{parameter}:{value}";
        }

        [Fact]
        public void Register_side_then_subscriber_converter_on_subscribe_and_on_change()
        {
            var source = new Source { Number = 2 };
            var target = new Target();
            // Doubling runs on the source side and Tagging on the subscriber side with parameter
            // "p", so 2 doubles to 4 and is tagged "p:4".
            Messenger.Instance.Register(source, x => x.Number, 9201, new Doubling());
            Messenger.Instance.Subscribe(target, x => x.Value, 9201, new Tagging(), "p");
            // The subscription comes after Register, and the target already holds the value
            // without any change to the source.
            Assert.Equal("p:4", target.Value);

            source.Number = 5;
            Assert.Equal("p:10", target.Value);
        }

        [Fact]
        public void A_later_source_reaches_earlier_subscribers_and_replaces_the_previous_one()
        {
            var target = new Target();
            // The subscription comes before any source exists. Going by the results below,
            // DisableControlConverter with "1, 3" gives true when the value is one of the listed
            // numbers: 3 gives true and 2 gives false.
            Messenger.Instance.Subscribe(target, x => x.Disabled, 9202, new DisableControlConverter(), "1, 3");

            var first = new Source { Number = 3 };
            Messenger.Instance.Register(first, x => x.Number, 9202);
            Assert.True(target.Disabled);

            var second = new Source { Number = 2 };
            Messenger.Instance.Register(second, x => x.Number, 9202);
            Assert.False(target.Disabled);

            // The second source replaced the first, so a change to 1 on the first no longer
            // reaches the target, while the same change on the second does.
            first.Number = 1;
            Assert.False(target.Disabled);
            second.Number = 1;
            Assert.True(target.Disabled);
        }

        [Fact]
        public void Vault_property_drives_enable_and_disable_rules()
        {
            // No Register call follows, yet subscribers of 9203 receive the vault value 0 and
            // later 2.
            PropertyVault.Default.GenerateProperty(new UiControl { ParameterId = 9203, Default = "0" });
            var enabledOnZero = new Target();
            var disabledOnZero = new Target();
            // With the same parameter "0" the two converters give opposite results: value 0 leaves
            // the enable-rule target enabled and disables the other, and value 2 swaps them.
            Messenger.Instance.Subscribe(enabledOnZero, x => x.Disabled, 9203, new EnableControlConverter(), "0");
            Messenger.Instance.Subscribe(disabledOnZero, x => x.Disabled, 9203, new DisableControlConverter(), "0");
            Assert.False(enabledOnZero.Disabled);
            Assert.True(disabledOnZero.Disabled);

            PropertyVault.Default.UpdateProperty(9203, 2);
            Assert.True(enabledOnZero.Disabled);
            Assert.False(disabledOnZero.Disabled);
        }

        private sealed class ListSource : Model
        {
            public ObservableCollection<DynamicPropertyBase> Values { get; } = new ObservableCollection<DynamicPropertyBase>();
        }

        private sealed class ComboTarget
        {
            public IEnumerable<DynamicPropertyBase> Collection { get; set; }
            public bool Disabled { get; set; }
        }

        // As a drop-down list placed before its list, and a rule on the list's first item (the
        // combo box items, which load WPF, are left out).
        [Fact]
        public void List_and_vault_property_of_one_id_reach_their_own_subscribers()
        {
            var combo = new ComboTarget();
            Messenger.Instance.Subscribe(combo, x => x.Collection, 9205);
            Messenger.Instance.Subscribe(combo, x => x.Disabled, 9205, new DisableControlConverter(), "a");
            var list = new ListSource();
            list.Values.Add(PropertyVault.Default.GenerateProperty(9205, new UiControl { ParameterType = "string" }, "a"));

            // The list registers after both subscriptions. Collection receives the very same
            // ObservableCollection, while Disabled follows the vault property 9205, whose value
            // "a" matches the rule and "b" does not.
            Messenger.Instance.Register<ListSource, ObservableCollection<DynamicPropertyBase>>(list, x => x.Values, 9205);

            Assert.Same(list.Values, combo.Collection);
            Assert.True(combo.Disabled);
            PropertyVault.Default.UpdateProperty(9205, "b");
            Assert.False(combo.Disabled);
        }

        [Fact]
        public void Send_reaches_the_handlers_of_the_message_type_only()
        {
            // These lists fill only from here on, so Assert.Single counts the one Send below, even
            // though handlers from other tests stay subscribed.
            var messages = new List<MessageNotificationEventArgs>();
            var questions = new List<CallbackNotificationEventArgs>();
            Messenger.Instance.Subscribe<MessageNotificationEventArgs>(messages.Add);
            Messenger.Instance.Subscribe<CallbackNotificationEventArgs>(questions.Add);

            var failure = MessageNotificationEventArgs.Failure("no file");
            Messenger.Instance.Send(failure);

            Assert.Same(failure, Assert.Single(messages));
            Assert.Equal(MessageType.Failure, failure.Type);
            Assert.Empty(questions);
        }

        // Vault values: 9401 = 1, 9402 = 0, 9403 = 3. The last two rows tell "AND binds tighter"
        // apart from reading left to right.
        [Theory]
        [InlineData("9401:1 AND 9402:0", true)]
        [InlineData("9401:1 AND 9402:5", false)]
        [InlineData("9401:1 OR 9402:5 AND 9403:4", true)]
        [InlineData("9403:3 OR 9401:2 AND 9402:5", true)]
        [InlineData("9401:2 OR 9499:1", false)]
        public void Value_rule_expression_reads_the_vault(string expression, bool expected)
        {
            // Each theory row repeats these calls; a held id returns the held property, so the
            // values stay 1, 0 and 3. Id 9499 is never generated, and its term reads as false.
            PropertyVault.Default.GenerateProperty(9401, new UiControl(), "1");
            PropertyVault.Default.GenerateProperty(9402, new UiControl(), "0");
            PropertyVault.Default.GenerateProperty(9403, new UiControl(), "3");

            Assert.Equal(expected, ValueControlVisibilityConverter.Evaluate(expression));
        }

        [Fact]
        public void TypeConverter_uses_the_invariant_culture_and_defaults_for_empty_text()
        {
            var culture = CultureInfo.CurrentCulture;
            // Under de-DE '.' is not the decimal separator, so reading "1.5" as 1.5 shows the
            // conversion uses the invariant culture. The finally block restores the culture for
            // later tests.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                Assert.Equal(1.5, TypeConverter.Convert(typeof(double), "1.5"));
                Assert.Equal(0, TypeConverter.Convert(typeof(int), ""));
                Assert.Null(TypeConverter.Convert(typeof(string), null));
                // A decimal 5 converts to the int 5, but 300 does not fit a byte and throws
                // OverflowException instead of wrapping.
                Assert.Equal(5, TypeConverter.Convert(typeof(int), 5m));
                Assert.Throws<OverflowException>(() => TypeConverter.Convert(typeof(byte), 300));
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }
    }
}
