/*
 * Builds an unsigned-integer up-down control from its XML model. It copies the validation,
 * disabled and read-only settings and the label placement, and takes its value property from the
 * shared vault.
 */
namespace UI.Core.Factory.Controls
{
    using System.Windows.Controls;
    using Configuration.Generator.Conventions;
    using Configuration.Generator.Shared.XmlModels;

    /// <summary>
    /// Unsigned integer input; the vault gives it a UInt32 property from the model's "uint32"
    /// parameter type.
    /// </summary>
    public class UIntegerUpDownControl : LabeledControlBase
    {
        public override ControlType ControlType => ControlType.UIntegerUpDown;

        public static UIntegerUpDownControl Create(UiControl uiControl)
        {
            // The vault ignores the empty group name. A parameter id the vault already holds
            // returns the existing property, so controls with the same id share one value.
            return new UIntegerUpDownControl
            {
                ValidationRule = uiControl.Validate,
                Disabled = uiControl.Disabled,
                ReadOnly = uiControl.ReadOnly,
                Property = PropertyVault.Default.GenerateProperty(uiControl, string.Empty),
                LabelControl = LabelControl.Create(uiControl),
                LabelDock = uiControl.LabelDockTop ? Dock.Top : Dock.Left,
                ControlDock = uiControl.LabelDockTop ? Dock.Bottom : Dock.Right
            };
        }
    }
}
