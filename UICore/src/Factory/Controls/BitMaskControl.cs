/*
 * Builds bit-mask controls from layout elements. Both factories copy the element's validation rule
 * and its disabled and read-only flags, and create a label from it. The edited value is a property
 * that PropertyVault.Default generates.
 */
using Configuration.Generator.Conventions;
using Configuration.Generator.Shared.XmlModels;

namespace UI.Core.Factory.Controls
{
    /// <summary>
    /// Edits a numeric parameter bit by bit; the view shows the bits of the property value.
    /// </summary>
    public class BitMaskControl : LabeledControlBase
    {
        public override ControlType ControlType => ControlType.BitMask;

        /// <summary>
        /// Lets the vault generate the property from the element alone.
        /// </summary>
        public static BitMaskControl Create(UiControl uiControl)
        {
            return new BitMaskControl
            {
                ValidationRule = uiControl.Validate,
                Disabled = uiControl.Disabled,
                ReadOnly = uiControl.ReadOnly,
                Property = PropertyVault.Default.GenerateProperty(uiControl),
                LabelControl = LabelControl.Create(uiControl)
            };
        }

        /// <summary>
        /// Like the other overload, but the caller gives the parameter id and default value the
        /// property is generated for, instead of leaving them to the element.
        /// </summary>
        public static BitMaskControl Create(int parameterId, UiControl uiControl, object defaultValue)
        {
            return new BitMaskControl
            {
                ValidationRule = uiControl.Validate,
                Disabled = uiControl.Disabled,
                ReadOnly = uiControl.ReadOnly,
                Property = PropertyVault.Default.GenerateProperty(parameterId, uiControl, defaultValue),
                LabelControl = LabelControl.Create(uiControl)
            };
        }
    }
}
