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
        /// rules. isCustomIo is accepted for the callers; every item is created the same way.
        /// </summary>
        public void CreateControls(IoConfiguration ioConfiguration, bool isCustomIo)
        {
            var visibilityDependence = ResourceLocator.GetInstance<IVisibilityDependence>();

            foreach (var ioItem in ioConfiguration.IoItems)
            {
                var trackItem = new IoTrackItem
                {
                    Name = LabelControl.Create(ioItem.Name, ioItem.IoId),
                    IoId = ioItem.IoId
                };

                visibilityDependence.OnIoElement(ioItem, trackItem);
                Model.Items.Add(trackItem);
            }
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
