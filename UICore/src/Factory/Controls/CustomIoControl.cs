/*
 * Creates the controls for all I/O items that share this control's custom I/O item name, through
 * the IoGenerator taken from the resource locator, and exposes that generator's model to the view.
 * The constructor sets the label text first, then takes the generator and its model, then
 * generates controls. The generator must therefore be resolvable before construction. Scanning is
 * handed to the generator's infinite scan, and AllowIoScan returns true so the scan is offered for
 * this control.
 */
using System;
using SerialPortWrapper.Helpers;
using ResourcesLibrary;
using System.Threading;
using System.Threading.Tasks;
using UI.Core.Utils;
using Configuration.Generator.Shared.XmlModels;
using Configuration.Generator.Conventions;
using Configuration.Generator;
using UI.Core.Factory.Controls.Models;
using UI.Core.Localization;

namespace UI.Core.Factory.Controls
{
    public class CustomIoControl : ControlBase, ILocalizable
    {
        private readonly IoGenerator _ioGenerator;
        private string _header;
        private string _localizationKey;
        private string _text;

        public CustomIoControl(UiControl uiControl, IConfigurationProvider configurationProvider)
        {
            LocalizationKey = uiControl.Label;
            Text = uiControl.Label.Translate();
            // Header falls back to an empty string when no custom item name is configured.
            Header = uiControl.CustomIoItemName ?? string.Empty;
            _ioGenerator = ResourceLocator.GetInstance<IoGenerator>();
            Model = _ioGenerator.Model;
            CreateCustomControls(uiControl, configurationProvider);
        }

        public IoModel Model { get; set; }

        public string Header
        {
            get => _header;
            set => SetProperty(ref _header, value);
        }

        public override bool AllowIoScan => true;

        /// <summary>
        /// Each configuration is shallow-copied and only the copy's IoItems list is replaced with
        /// the filtered subset, so the provider's own configuration keeps its full item list. Items
        /// match on equal CustomIoItemName, so a null name matches only items whose name is also
        /// null.
        /// </summary>
        public void CreateCustomControls(UiControl uiControl, IConfigurationProvider configurationProvider)
        {
            var result = configurationProvider.Provide();

            foreach (var ioConfiguration in result.Value.IoConfigurations)
            {
                var clonedConfiguration = (IoConfiguration)ioConfiguration.ShallowCopy();
                clonedConfiguration.IoItems = ioConfiguration.IoItems.FindAll(x => x.CustomIoItemName == uiControl.CustomIoItemName);
                _ioGenerator.CreateControls(clonedConfiguration, true);
            }
        }

        /// <summary>
        /// Completes only when the generator's scan task completes; the token is passed through
        /// unchanged.
        /// </summary>
        public override async Task CustomControlScan(CancellationToken cancellationToken)
        {
            await _ioGenerator.InfiniteScan(cancellationToken);
        }

        public override ControlType ControlType => ControlType.CustomIoControl;
        /// <summary>
        /// PropertyId and Params have no setter and are not assigned in this class, so both stay
        /// null.
        /// </summary>
        public string PropertyId { get; }

        public string LocalizationKey
        {
            get => _localizationKey;
            set => SetProperty(ref _localizationKey, value);
        }

        public string Text
        {
            get => _text;
            set => SetProperty(ref _text, value);
        }

        public object[] Params { get; }
    }
}
