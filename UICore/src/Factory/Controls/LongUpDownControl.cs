using Configuration.Generator.Conventions;
using Configuration.Generator.Shared.XmlModels;
using System.Windows.Controls;

namespace UI.Core.Factory.Controls
{
    /// <summary>
    /// Represents number input for Int64 value.
    /// </summary>
    public class LongUpDownControl : LabeledControlBase
    {
        /// <summary>
        /// Gets the type of the control.
        /// </summary>
        /// <value>
        /// The type of the control.
        /// </value>
        public override ControlType ControlType => ControlType.LongUpDown;

        /// <summary>
        /// Creates the specified ui control.
        /// </summary>
        /// <param name="uiControl">The ui control.</param>
        /// <returns>The long up and down control instance.</returns>
        public static LongUpDownControl Create(UiControl uiControl)
        {
            // The dock values are set in pairs: a label on top puts the control below it, and
            // otherwise the label sits on the left with the control on the right. The property
            // gets an empty string as its default.
            return new LongUpDownControl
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
