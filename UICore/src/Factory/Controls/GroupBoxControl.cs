/*
 * View model for a labelled, localizable group of child controls, with an optional wiki link that
 * is opened through the process service. Children are set after construction, in the shown code by
 * the generator. Two queries collect the children that take part in I/O scanning: one walks nested
 * group boxes recursively, the other looks one level into tab controls.
 */
namespace UI.Core.Factory.Controls
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Collections.ObjectModel;
    using Configuration.Generator.Conventions;
    using Configuration.Generator.Enums;
    using Configuration.Generator.Shared.XmlModels;
    using ResourcesLibrary;
    using UI.Core.Localization;
    using UI.Core.Services;
    using WPF.Base;

    public class GroupBoxControl : ControlBase, ILocalizable
    {
        private ObservableCollection<ControlBase> _controls;
        private string _text;

        public GroupBoxControl(UiControl uiControl, string name)
        {
            LocalizationKey = name;
            // The name is both the localization key and the source of the displayed text.
            Text = Translator.Translate(name);

            Orientation = uiControl.Orientation;
            // Starts empty so the binding always has a collection; the generator replaces it
            // through an object initializer.
            Controls = new ObservableCollection<ControlBase>();

            WikiUrl = uiControl.WikiUrl;
            NavigateToUrl = new RelayCommand<string>(OnNavigateToUrl);
        }

        public override ControlType ControlType => ControlType.GroupBox;

        public ObservableCollection<ControlBase> Controls
        {
            get => _controls;
            set => SetProperty(ref _controls, value);
        }

        public RelayCommand<string> NavigateToUrl { get; }

        public Orientation Orientation { get; }

        public string WikiUrl { get; }

        public string PropertyId { get; private set; }

        public string LocalizationKey { get; private set; }

        public object[] Params { get; private set; }

        public string Text
        {
            get => _text;
            set => SetProperty(ref _text, value);
        }

        private void OnNavigateToUrl(string url)
        {
            // The service is resolved on each call rather than stored.
            ResourceLocator.GetInstance<IProcessService>().OpenLocation(url);
        }

        public List<ControlBase> GetAllowedIoScanControls()
        {
            var controls = new List<ControlBase>();

            // Descendants come first in the result, then this box's own direct children.
            foreach (var item in Controls.OfType<GroupBoxControl>())
            {
                controls.AddRange(item.GetAllowedIoScanControls());
            }

            // CustomIo children are included even when their AllowIoScan flag is off. A nested
            // group box also appears here if its own flag is set.
            controls.AddRange(Controls.Where(x => x.AllowIoScan || x.ControlType == ControlType.CustomIo));

            return controls;
        }

        public List<ControlBase> GetAllowedIoScanItems()
        {
            var controls = new List<ControlBase>();

            // Looks only at tab controls directly inside this box and only at the first level of
            // their tab content; group boxes inside tabs are not searched.
            foreach (var tabControl in Controls.OfType<TabControl>())
            {
                foreach (var tabItem in tabControl.TabItems)
                {
                    foreach (var control in tabItem.Content)
                    {
                        if (control.AllowIoScan)
                        {
                            controls.Add(control);
                        }
                    }
                }
            }

            return controls;
        }
    }
}
