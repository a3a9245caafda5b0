/*
 * Builds a masked text box from its XML model. The mask is kept as an observable property for the
 * view and, when set, also becomes the validation rule. The value property comes from the shared
 * vault by parameter id.
 */
using Configuration.Generator.Conventions;
using Configuration.Generator.Shared.XmlModels;
using System.Windows.Controls;

namespace UI.Core.Factory.Controls
{
    /// <summary>
    /// Text box with an input mask; a mask takes precedence over Validate and is passed on with
    /// the prefix "mask", as ListControl does.
    /// </summary>
    public class TextBoxMaskedControl : LabeledControlBase
    {
        private string _mask;

        #region Properties
        public override ControlType ControlType => ControlType.TextBoxMasked;

        public string Mask
        {
            get => _mask;
            set => SetProperty(ref _mask, value);
        }
        #endregion

        public static TextBoxMaskedControl Create(UiControl uiControl)
        {
            // A mask of "99-99" gives the rule "mask99-99", while a null or empty mask leaves
            // Validate as the rule. LabelDockTop puts the label above the control; otherwise the
            // label sits to its left.
            return new TextBoxMaskedControl
            {
                Mask = uiControl.Mask,
                ValidationRule = string.IsNullOrEmpty(uiControl.Mask) ? uiControl.Validate : "mask" + uiControl.Mask,
                Disabled = uiControl.Disabled,
                ReadOnly = uiControl.ReadOnly,
                Property = PropertyVault.Default.GenerateProperty(uiControl),
                LabelControl = LabelControl.Create(uiControl),
                LabelDock = uiControl.LabelDockTop ? Dock.Top : Dock.Left,
                ControlDock = uiControl.LabelDockTop ? Dock.Bottom : Dock.Right
            };
        }
    }
}
