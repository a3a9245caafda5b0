/*
 * Tests the shared PropertyVault. GenerateProperty picks a typed dynamic property from the
 * parameter type text, holds it under its id, and returns the held one for a repeated id;
 * UpdateProperty and ResetProperty reach it through that id. The properties clamp numbers and cut
 * text. WasModified is measured against the last committed value, and dependencies are told only
 * of values the property accepts.
 */
using System;
using System.Collections.Generic;
using Configuration.Generator.Shared.XmlModels;
using UI.Core.Factory;
using UI.Core.Factory.DynamicProperties;
using Xunit;

namespace Tests.UICore
{
    // The vault, the Messenger and the translator are process-wide: every test class that uses
    // them shares this collection, and each test uses its own parameter ids (91xx here).
    [Collection("Translator")]
    public class PropertyVaultTests
    {
        private static readonly PropertyVault Vault = PropertyVault.Default;

        [Theory]
        [InlineData(9101, "uint32", typeof(UInt32DynamicProperty))]
        [InlineData(9102, "INT16", typeof(Int16DynamicProperty))]
        [InlineData(9103, "int8", typeof(ByteDynamicProperty))]
        [InlineData(9104, "Double", typeof(DoubleDynamicProperty))]
        [InlineData(9105, "string", typeof(StringDynamicProperty))]
        [InlineData(9106, null, typeof(Int32DynamicProperty))]
        [InlineData(9107, "bogus", typeof(Int32DynamicProperty))]
        public void Generates_the_property_by_parameter_type_and_holds_it(int id, string parameterType, Type expected)
        {
            var property = Vault.GenerateProperty(new UiControl { ParameterId = id, ParameterType = parameterType, Default = "3" });

            Assert.IsType(expected, property);
            Assert.Equal(id, property.Id);
            Assert.Same(property, Vault.GetProperty(id).Value);
        }

        [Fact]
        public void Numeric_values_are_clamped_to_min_and_max()
        {
            // Default 5 is below Min 10 and is raised to 10; "25" is cut to 20; the double 15.0
            // passes as 15.
            var property = (Int32DynamicProperty)Vault.GenerateProperty(new UiControl { ParameterId = 9110, Min = 10, Max = 20, Default = "5" });
            Assert.Equal(10, property.Value);

            Vault.UpdateProperty(9110, "25");
            Assert.Equal(20, property.Value);

            Vault.UpdateProperty(9110, 15.0);
            Assert.Equal(15, property.Value);
        }

        [Fact]
        public void Text_is_cut_to_max_length()
        {
            var property = Vault.GenerateProperty(9111, new UiControl { ParameterType = "string", TextMaxLength = 4 }, "abcdefg");

            // "abcdefg" is cut to the four allowed characters, and the cut initial value still
            // counts as unmodified.
            Assert.Equal("abcd", property.GetValue());
            Assert.False(property.WasModified);
        }

        [Fact]
        public void Explicit_default_reset_commit_and_was_modified()
        {
            var uiControl = new UiControl { ParameterType = "uint16", Default = "1" };
            // The explicit "7" wins over the control's Default of "1", and the reset below goes
            // back to 7, not 1.
            var property = Vault.GenerateProperty(9112, uiControl, "7");
            Assert.Equal((ushort)7, property.GetValue());
            Assert.False(property.WasModified);

            Vault.UpdateProperty(9112, "9");
            Assert.True(property.WasModified);
            property.Commit();
            Assert.False(property.WasModified);

            Vault.ResetProperty(9112);
            Assert.Equal((ushort)7, property.GetValue());
            // Reset moves the value away from the committed 9, so the property reads as modified
            // again.
            Assert.True(property.WasModified);

            // A held id gives the held property; the new default is not applied.
            Assert.Same(property, Vault.GenerateProperty(9112, uiControl, "3"));
            Assert.Equal((ushort)7, ((UInt16DynamicProperty)property).DefaultValue);
        }

        [Fact]
        public void Text_without_a_default_is_not_modified_until_set()
        {
            var property = Vault.GenerateProperty(new UiControl { ParameterId = 9114, ParameterType = "string" });
            Assert.False(property.WasModified);

            Vault.UpdateProperty(9114, "x");
            Assert.True(property.WasModified);
        }

        [Fact]
        public void Dependencies_see_accepted_values_only()
        {
            var property = Vault.GenerateProperty(new UiControl { ParameterId = 9113, Max = 50 });
            var seen = new List<object>();
            property.AddDependency(seen.Add);

            Vault.UpdateProperty(9113, 30);
            // 80 is over Max 50, so the value ends at 50, but the dependency keeps only the 30 it
            // got from the first update.
            Vault.UpdateProperty(9113, 80);

            Assert.Equal(new object[] { 30 }, seen);
            Assert.Equal(50, property.GetValue());
        }

        [Fact]
        public void Unknown_id_fails()
        {
            Assert.True(Vault.GetProperty(9199).IsFailure);
            // GetProperty returns a failed result for an unknown id, but update and reset on that
            // id throw.
            Assert.Throws<InvalidOperationException>(() => Vault.UpdateProperty(9199, 1));
            Assert.Throws<InvalidOperationException>(() => Vault.ResetProperty(9199));
        }
    }
}
