/*
 * Bindable container that lays out child controls in one orientation without a group box frame.
 * Orientation and Controls raise change notifications through SetProperty. The generator fills
 * Controls after construction.
 */
namespace UI.Core.Factory.Controls
{
    using System.Collections.ObjectModel;
    using Configuration.Generator.Conventions;
    using Configuration.Generator.Enums;
    using UI.Core.Localization;

    public class GroupControl : ControlBase, ILocalizable
    {
        private ObservableCollection<ControlBase> _controls;
        private Orientation _orientation;
        private string _text;

        public GroupControl(Orientation orientation)
        {
            Orientation = orientation;
            // Starts empty so bindings never see null before the generator assigns the real
            // children.
            Controls = new ObservableCollection<ControlBase>();
        }
        public ObservableCollection<ControlBase> Controls
        {
            get => _controls;
            set => SetProperty(ref _controls, value);
        }

        public Orientation Orientation
        {
            get => _orientation;
            set => SetProperty(ref _orientation, value);
        }

        public override ControlType ControlType => ControlType.Group;

        public string PropertyId { get; }

        public string LocalizationKey { get; }

        public string TooltipLocalizationKey { get; }

        public string UnlocalizedValue { get; }

        public object[] Params { get; }

        public string Text
        {
            get => _text;
            set => SetProperty(ref _text, value);
        }
    }
}
