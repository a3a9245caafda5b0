/*
 * Numeric input control for double values. Its two factories differ only in how the backing
 * property is made: from the UiControl alone, or from an explicit parameter id and default value,
 * both under a group name. With LabelDockTop, the label sits on top and the input below; otherwise
 * the label sits left and the input right.
 */
using Configuration.Generator.Conventions;
using Configuration.Generator.Shared.XmlModels;
using System.Windows.Controls;

namespace UI.Core.Factory.Controls
{
    public class DoubleUpDownControl : LabeledControlBase
    {
        public override ControlType ControlType => ControlType.Double;

        public static DoubleUpDownControl Create(UiControl uiControl, string groupName)
        {
            return new DoubleUpDownControl
            {
                ValidationRule = uiControl.Validate,
                Disabled = uiControl.Disabled,
                ReadOnly = uiControl.ReadOnly,
                Property = PropertyVault.Default.GenerateProperty(uiControl, groupName),
                LabelControl = LabelControl.Create(uiControl),
                LabelDock = uiControl.LabelDockTop ? Dock.Top : Dock.Left,
                ControlDock = uiControl.LabelDockTop ? Dock.Bottom : Dock.Right,
            };
        }

        /// <summary>
        /// Same layout rule as the other factory; GenerateProperty receives the explicit
        /// parameterId and defaultValue instead of relying on the UiControl alone.
        /// </summary>
        public static DoubleUpDownControl Create(int parameterId, UiControl uiControl, object defaultValue, string groupName)
        {
            return new DoubleUpDownControl
            {
                ValidationRule = uiControl.Validate,
                Disabled = uiControl.Disabled,
                ReadOnly = uiControl.ReadOnly,
                Property = PropertyVault.Default.GenerateProperty(parameterId, uiControl, defaultValue, groupName),
                LabelControl = LabelControl.Create(uiControl),
                LabelDock = uiControl.LabelDockTop ? Dock.Top : Dock.Left,
                ControlDock = uiControl.LabelDockTop ? Dock.Bottom : Dock.Right,
            };
        }
    }
}
