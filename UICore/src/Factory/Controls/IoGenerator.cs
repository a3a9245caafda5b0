using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Configuration.Generator.Shared.XmlModels;
using UI.Core.Communication;
using UI.Core.Controls.Dependencies;
using UI.Core.Factory.Controls.Models;

namespace UI.Core.Factory.Controls
{
    /// <summary>
    /// Creates the IO items of the configuration into one shared model and reads their live values
    /// from the device.
    /// </summary>
    public class IoGenerator
    {
        private static readonly TimeSpan ScanPeriod = TimeSpan.FromSeconds(1);

        public IoModel Model { get; } = new IoModel();

        /// <summary>
        /// Adds one item per IO element, labelled with its name, with the element's visibility
        /// rules and one control per setting whose template the configuration holds; the custom
        /// options only in custom IO tables.
        /// </summary>
        public void CreateControls(IoConfiguration ioConfiguration, bool isCustomIo)
        {
            var visibilityDependence = ResourceLocator.GetInstance<IVisibilityDependence>();

            foreach (var ioItem in ioConfiguration.IoItems)
            {
                var trackItem = new IoTrackItem
                {
                    Name = LabelControl.Create(ioItem.Name, ioItem.IoId),
                    IoId = ioItem.IoId,
                    Units = LabelControl.Create(ioItem.IoId, ioItem.Units),
                    SmsEventId = ioItem.SmsEventId,
                    Priority = Create(ioItem, ioConfiguration.Priority, StateSwitchControl.CreateIo),
                    Operand = Create(ioItem, ioConfiguration.Operand, ComboBoxControl.Create),
                    HighLevel = Create(ioItem, ioConfiguration.HighLevel, (id, template, value) => DoubleUpDownControl.Create(id, template, value, nameof(IoTrackItem.HighLevel))),
                    LowLevel = Create(ioItem, ioConfiguration.LowLevel, (id, template, value) => DoubleUpDownControl.Create(id, template, value, nameof(IoTrackItem.LowLevel))),
                    EventOnly = Create(ioItem, ioConfiguration.EventOnly, StateSwitchControl.CreateIo),
                    AveragingConstant = Create(ioItem, ioConfiguration.AveragingConstant, (id, template, value) => DoubleUpDownControl.Create(id, template, value, nameof(IoTrackItem.AveragingConstant))),
                    Phone = Create(ioItem, ioConfiguration.Phone, ComboBoxControl.Create),
                    Text = Create(ioItem, ioConfiguration.Text, TextBoxControl.Create),
                    CanType = Create(ioItem, ioConfiguration.CanType, StateSwitchControl.CreateIo),
                    CanSrc = Create(ioItem, ioConfiguration.CanSrc, StateSwitchControl.CreateIo),
                    CanId = Create(ioItem, ioConfiguration.CanId, TextBoxControl.Create),
                    DataMask = Create(ioItem, ioConfiguration.DataMask, BitMaskControl.Create),
                    TimeInterval = Create(ioItem, ioConfiguration.TimeInterval, (id, template, value) => DoubleUpDownControl.Create(id, template, value, nameof(IoTrackItem.TimeInterval))),
                    CustomOptions = isCustomIo
                        ? ioConfiguration.CustomOptions?.Select(option => Create(ioItem, option, StateSwitchControl.CreateIo)).ToList()
                        : null
                };

                visibilityDependence.OnIoElement(ioItem, trackItem);
                Model.Items.Add(trackItem);
            }
        }

        /// <summary>
        /// The item's control of one setting, with parameter id StartId + Offset and the
        /// template's default; null when the configuration has no template for it.
        /// </summary>
        private static T Create<T>(IoItem ioItem, UiControl template, Func<int, UiControl, object, T> create)
            where T : class
        {
            return template == null ? null : create(ioItem.StartId + template.Offset, template, template.Default);
        }

        /// <summary>
        /// Asks the device for every item's value once a second until the token is cancelled, then
        /// ends quietly. An item whose request fails is marked as having no status.
        /// </summary>
        public async Task InfiniteScan(CancellationToken cancellationToken)
        {
            var commandExecutor = ResourceLocator.GetInstance<CommandExecutor>();

            while (!cancellationToken.IsCancellationRequested)
            {
                // A copy, so items added while a pass runs wait for the next pass.
                foreach (var item in Model.Items.ToList())
                {
                    var result = await commandExecutor.RequestIoValue(item.IoId, cancellationToken);

                    if (cancellationToken.IsCancellationRequested)
                    {
                        return;
                    }

                    item.StatusAvaliable = result.IsSuccess;

                    if (result.IsSuccess)
                    {
                        item.StatusValue = result.Value;
                    }
                }

                try
                {
                    await Task.Delay(ScanPeriod, cancellationToken);
                }
                catch (OperationCanceledException)
                {
                    return;
                }
            }
        }
    }
}
