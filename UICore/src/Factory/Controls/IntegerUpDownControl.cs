/*
 * View model for an integer spin box with a label. The two factories copy the same validation,
 * enablement and docking settings from the model and differ only in how the bound property is
 * made: from the model and group name, or from an explicit parameter id and default value.
 */
namespace UI.Core.Factory.Controls
{
    using System.Windows.Controls;
    using Configuration.Generator.Conventions;
    using Configuration.Generator.Extensions;
    using Configuration.Generator.Shared.XmlModels;

    public class IntegerUpDownControl : LabeledControlBase
    {
        public override ControlType ControlType => ControlType.IntegerUpDown;

        public static IntegerUpDownControl Create(UiControl uiControl, string groupName)
        {
            return new IntegerUpDownControl
            {
                ValidationRule = uiControl.Validate,
                Disabled = uiControl.Disabled,
                ReadOnly = uiControl.ReadOnly,
                Property = PropertyVault.Default.GenerateProperty(uiControl, groupName),
                LabelControl = LabelControl.Create(uiControl),
                LabelDock = uiControl.LabelDockTop ? Dock.Top : Dock.Left,
                ControlDock = uiControl.LabelDockTop ? Dock.Bottom : Dock.Right
            };
        }

        public static IntegerUpDownControl Create(int parameterId, UiControl uiControl, object defaultValue, string groupName)
        {
            return new IntegerUpDownControl
            {
                ValidationRule = uiControl.Validate,
                Disabled = uiControl.Disabled,
                ReadOnly = uiControl.ReadOnly,
                Property = PropertyVault.Default.GenerateProperty(parameterId, uiControl, defaultValue, groupName),
                LabelControl = LabelControl.Create(uiControl),
                LabelDock = uiControl.LabelDockTop ? Dock.Top : Dock.Left,
                ControlDock = uiControl.LabelDockTop ? Dock.Bottom : Dock.Right
            };
        }
    }
}
