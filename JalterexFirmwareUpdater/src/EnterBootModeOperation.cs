using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;

namespace Jalterex.FirmwareUpdater
{
  /// <summary>
  /// Puts the device into its bootloader.
  /// </summary>
  public abstract class EnterBootModeOperation : IOperation<EnterBootModeOperation.Result>
  {
    public enum Result
    {
      Ok,
      Error,
      Timeout
    }

    /// <summary>
    /// The YModem receiver asks for the first block with 'C'.
    /// </summary>
    protected static readonly Regex BootStartRegex = new Regex("C", RegexOptions.Compiled | RegexOptions.CultureInvariant);

    private const int BootStartTimeout = 1000;

    protected EnterBootModeOperation(int retryCount)
    {
    }

    public abstract Task<Result> TryExecute(IPort port, int timeout, CancellationToken cancellationToken);

    /// <summary>
    /// One short read: true when the bootloader has asked for the first block.
    /// </summary>
    protected static async Task<bool> WaitForBootloaderStart(IPort port, CancellationToken cancellationToken)
    {
      var text = await port.ReadStringAsync(BootStartTimeout, cancellationToken).ConfigureAwait(false);
      return BootStartRegex.IsMatch(text);
    }
  }
}
