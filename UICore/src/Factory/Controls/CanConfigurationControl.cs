/*
 * Create passes the element's NestedControls to Generators.GenerateControls and keeps the
 * resulting view models in Controls. No other element data is used.
 */
using System.Collections.ObjectModel;
using Configuration.Generator.Conventions;
using Configuration.Generator.Shared.XmlModels;

namespace UI.Core.Factory.Controls
{
    /// <summary>
    /// CAN bus settings: holds the controls generated from the nested elements.
    /// </summary>
    public class CanConfigurationControl : ControlBase
    {
        private ObservableCollection<ControlBase> _controls;

        public override ControlType ControlType => ControlType.CanConfiguration;

        /// <summary>
        /// Replacing the collection raises a change notification, so bindings follow a new set of
        /// controls.
        /// </summary>
        public ObservableCollection<ControlBase> Controls
        {
            get => _controls;
            set => SetProperty(ref _controls, value);
        }

        public static CanConfigurationControl Create(UiControl uiControl)
        {
            return new CanConfigurationControl
            {
                Controls = Generators.GenerateControls(uiControl.NestedControls)
            };
        }
    }
}
