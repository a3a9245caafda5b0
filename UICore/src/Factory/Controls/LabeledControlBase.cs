using System.Windows.Controls;

namespace UI.Core.Factory.Controls
{
    /// <summary>
    /// Represents a <see cref="LabelControl"/> with a child control inside.
    /// </summary>
    public abstract class LabeledControlBase : ControlBase
    {
        private LabelControl _labelControl;

        /// <summary>
        /// Gets or sets the label dock.
        /// </summary>
        /// <value>
        /// The label dock.
        /// </value>
        public Dock LabelDock { get; set; }
        
        /// <summary>
        /// Gets or sets the control dock.
        /// </summary>
        /// <value>
        /// The control dock.
        /// </value>
        public Dock ControlDock { get; set; }

        /// <summary>
        /// Gets or sets the label control.
        /// </summary>
        /// <value>
        /// The label control.
        /// </value>
        public LabelControl LabelControl
        {
            // Replacing the label notifies bindings. LabelDock and ControlDock are plain
            // auto-properties with no notification, so set them before the control is bound.
            get => _labelControl;
            set => SetProperty(ref _labelControl, value);
        }
    }
}
