/*
 * Holds the tabs of a page and a command that opens a link through the process service. Each
 * TabItem carries its header, content controls and layout orientation, and translates its header
 * on every read of Text.
 */
using Configuration.Generator.Conventions;
using System.Collections.ObjectModel;
using WPF.Base;
using Injector = UI.Core.ResourceLocator;
using UI.Core.Factory.DynamicProperties;
using UI.Core.Localization;
using UI.Core.Services;
using Configuration.Generator.Enums;
using ResourcesLibrary;

namespace UI.Core.Factory.Controls
{
    public class TabControl : ControlBase
    {
        private ObservableCollection<TabItem> _tabItems;
        public ObservableCollection<TabItem> TabItems
        {
            get => _tabItems;
            set
            {
                _tabItems = value;

                // A single tab gets a second, header-less tab, so a one-item list becomes two
                // items; lists of other sizes are kept as given, and a null list throws here.
                if (_tabItems.Count == 1)
                {
                    _tabItems.Add(new TabItem {Header = string.Empty});
                }
            }
        }

        public TabControl(string wikiUrl)
        {
            WikiUrl = wikiUrl;
            NavigateToUrl = new RelayCommand<string>(OnNavigateToUrl);
        }

        public override ControlType ControlType => ControlType.TabControl;

        public RelayCommand<string> NavigateToUrl { get; }

        public string WikiUrl { get; }

        private void OnNavigateToUrl(string url)
        {
            // Opens whatever string the command receives, not WikiUrl itself.
            Injector.GetInstance<IProcessService>().OpenLocation(url);
        }
    }

    public sealed class TabItem : ILocalizable
    {
        public string Header { get; set; }

        public string LocalizationKey => Header;

        public string UnlocalizedValue => Header;

        public string WikiUrl { get; set; }

        public ObservableCollection<ControlBase> Content { get; set; }

        public Orientation Orientation { get; set; }

        public string PropertyId { get; private set; }

        public object[] Params { get; private set; }

        /// <summary>
        /// Translated on each read rather than stored.
        /// </summary>
        public string Text => Translator.Translate(Header);

        public TabItem()
        {

        }
    }
}
