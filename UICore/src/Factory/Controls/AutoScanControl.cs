using System.Threading;
using System.Threading.Tasks;
using Configuration.Generator.Conventions;

namespace UI.Core.Factory.Controls
{
    /// <summary>
    /// Element without a model that turns on the live IO scan of its page: its scan runs the
    /// shared IO generator's.
    /// </summary>
    public class AutoScanControl : ControlBase
    {
        public override ControlType ControlType => ControlType.AutoScan;

        public override bool AllowIoScan => true;

        public override async Task CustomControlScan(CancellationToken cancellationToken)
        {
            // Runs until the token is cancelled, as CustomIoControl's scan does.
            await ResourceLocator.GetInstance<IoGenerator>().InfiniteScan(cancellationToken);
        }

        public static AutoScanControl Create()
        {
            return new AutoScanControl();
        }
    }
}
