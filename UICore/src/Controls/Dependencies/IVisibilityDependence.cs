using Configuration.Generator.Shared.XmlModels;
using UI.Core.Factory.Controls;

namespace UI.Core.Controls.Dependencies
{
    /// <summary>
    /// Wires the visibility and enable rules of a configuration to a view model.
    /// </summary>
    public interface IVisibilityDependence
    {
        void OnControl(IVisibilityConfiguration configuration, ControlBase control);

        void OnIoElement(IVisibilityConfiguration configuration, IoTrackItem control);

        void OnMenuItem(IVisibilityConfiguration configuration, MenuItem menuItem);
    }
}
