/*
 * Menu entry model. Its displayed text is translated from its name at construction, and it holds
 * its view model, a selected flag, visibility, a disabled flag and a DependOn value, each set
 * through SetProperty. VisibilityDependence subscribes a menu item's Visibility and Disabled to
 * other properties.
 */
using System.Windows;
using ResourcesLibrary;
using UI.Core.Localization;
using WPF.Base;
using ViewModel = WPF.Base.ViewModel;

namespace UI.Core.Controls
{
    public sealed class MenuItem : Model, ILocalizable
    {
        private string _text;
        private ViewModel _viewModel;
        private bool _isSelected;
        private DependOn _dependOn;
        private Visibility _visibility;
        private bool _disabled;

        public MenuItem(string name, ViewModel viewModel, Visibility visibility, DependOn dependOn)
        {
            // The untranslated name is kept as the key, while Text holds the translation.
            this.LocalizationKey = name;
            this.Text = Translator.Translate(name);
            this.ViewModel = viewModel;
            this.Visibility = visibility;
            this.DependOn = dependOn;
        }

        public string Text
        {
            get => _text;
            set => SetProperty(ref _text, value);
        }
        /// <summary>
        /// PropertyId and Params have private setters that nothing in this class assigns, so they
        /// stay null.
        /// </summary>
        public string PropertyId { get; private set; }

        public string LocalizationKey { get; private set; }

        public object[] Params { get; private set; }

        public ViewModel ViewModel
        {
            get => _viewModel;
            set => SetProperty(ref _viewModel, value);
        }

        public bool IsSelected
        {
            get => _isSelected;
            set => SetProperty(ref _isSelected, value);
        }

        public DependOn DependOn
        {
            get => _dependOn;
            set => SetProperty(ref _dependOn, value);
        }

        public Visibility Visibility
        {
            get => _visibility;
            set => SetProperty(ref _visibility, value);
        }

        public bool Disabled
        {
            get => _disabled;
            set => SetProperty(ref _disabled, value);
        }
    }
}
