/*
 * Builds a labeled text box bound to a vault property, with configurable wrapping and a
 * configurable set of restricted characters. One factory generates the property from the control
 * description; the other uses a caller-supplied parameter id and default value.
 */
using Configuration.Generator.Conventions;
using Configuration.Generator.Enums;
using Configuration.Generator.Shared.XmlModels;
using System.Windows.Controls;
using Configurator.Shared.Enums;
using Injector = UI.Core.ResourceLocator;
using UI.Core.Factory.DynamicProperties;
using UI.Core.Services;

namespace UI.Core.Factory.Controls
{
    public class TextBoxControl : LabeledControlBase
    {
        private TextWrapping _wrap;
        /// <summary>
        /// This default stays in place when the configuration gives a null or empty string.
        /// </summary>
        private string _restrictedChars = ";:";

        #region Constructors
        public TextBoxControl(string restrictedChars)
        {
            // Create's initializer replaces this with the configured wrap, because object
            // initializers run after the constructor.
            Wrap = TextWrapping.NoWrap;

            if (!string.IsNullOrEmpty(restrictedChars))
            {
                RestrictedChars = restrictedChars;
            }
        }
        #endregion

        #region Properties
        public override ControlType ControlType => ControlType.TextBox;

        public TextWrapping Wrap
        {
            get => _wrap;
            set
            {
                SetProperty(ref _wrap, value);
            }
        }

        public string RestrictedChars
        {
            get => _restrictedChars;
            set
            {
                SetProperty(ref _restrictedChars, value);
            }
        }
        #endregion

        /// <summary>
        /// With LabelDockTop the label sits on top and the box below it; otherwise the label is on
        /// the left and the box on the right.
        /// </summary>
        public static TextBoxControl Create(UiControl uiControl)
        {
            return new TextBoxControl(uiControl.RestrictedChars)
            {
                Wrap = uiControl.TextWrap,
                ValidationRule = uiControl.Validate,
                Disabled = uiControl.Disabled,
                ReadOnly = uiControl.ReadOnly,
                Property = PropertyVault.Default.GenerateProperty(uiControl),
                LabelControl = LabelControl.Create(uiControl),
                LabelDock = uiControl.LabelDockTop ? Dock.Top : Dock.Left,
                ControlDock = uiControl.LabelDockTop ? Dock.Bottom : Dock.Right
            };
        }

        /// <summary>
        /// Unlike the other overload, docking is not set here, so LabelDock and ControlDock keep
        /// the base class's values.
        /// </summary>
        public static TextBoxControl Create(int parameterId, UiControl uiControl, object defaultValue)
        {
            return new TextBoxControl(uiControl.RestrictedChars)
            {
                Wrap = uiControl.TextWrap,
                ValidationRule = uiControl.Validate,
                Disabled = uiControl.Disabled,
                ReadOnly = uiControl.ReadOnly,
                Property = PropertyVault.Default.GenerateProperty(parameterId, uiControl, defaultValue),
                LabelControl = LabelControl.Create(uiControl)
            };
        }
    }
}
