/*
 * A labeled text box control of the TextBoxDomain type, bound to a vault property generated from
 * the control description.
 */
using Configuration.Generator.Conventions;
using Configuration.Generator.Shared.XmlModels;
using System.Windows.Controls;
using Injector = UI.Core.ResourceLocator;
using UI.Core.Factory.DynamicProperties;

namespace UI.Core.Factory.Controls
{
    public class TextBoxDomainControl : LabeledControlBase
    {
        #region Properties
        public override ControlType ControlType => ControlType.TextBoxDomain;
        #endregion

        /// <summary>
        /// Same docking rule as TextBoxControl: LabelDockTop puts the label above and the box
        /// below; otherwise they sit left and right.
        /// </summary>
        public static TextBoxDomainControl Create(UiControl uiControl)
        {
            return new TextBoxDomainControl
            {
                ValidationRule = uiControl.Validate,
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
