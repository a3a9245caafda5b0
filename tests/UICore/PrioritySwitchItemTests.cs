/*
 * Checks that a PrioritySwitchItem builds its key from CollectionName and the Value set after
 * construction, not the constructor's "5".
 */
using UI.Core.Controls;
using Xunit;

namespace Tests.UICore
{
    [Collection("Translator")]
    public class PrioritySwitchItemTests
    {
        [Fact]
        public void Text_follows_the_value_set_after_construction()
        {
            // With no translator, Text is expected to equal the key itself.
            ResourcesLibrary.Translator.SetTranslator(null);

            // As PrioritySwitchControlFactory creates its items.
            var item = new PrioritySwitchItem("Inputs", "5") { CollectionName = "Inputs", Value = 2 };

            Assert.Equal("Inputs[2]", item.LocalizationKey);
            Assert.Equal("Inputs[2]", item.Text);
        }
    }
}
