/*
 * Puts the device behind the port into boot mode by repeating one sequence: open the port, switch
 * to transparent mode, request a YMODEM image transfer, then wait for the bootloader. A successful
 * attempt returns Ok. A failed open returns Error at once. Running out of retries returns Timeout.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using NLog;

namespace Jalterex.FirmwareUpdater
{
  internal sealed class BlueNrgEnterBootModeOperation : EnterBootModeOperation
  {
    /// <summary>
    /// Ten seconds in milliseconds, bounding both the transparent-mode reply read and the boot
    /// start wait.
    /// </summary>
    private const int Timeout = 10*1000;
    private const string EnterTranspResponse = "ASSET TRANSPARENT MODE\r";
    private const string EnterTranspRequest = "@asset_transp\r";
    private const string StartYModemRequest = "image ymodem\r";

    private readonly int _retryCount;

    public BlueNrgEnterBootModeOperation(int retryCount)
      : base(retryCount)
    {
      _retryCount = retryCount;
    }

    public override async Task<Result> TryExecute(IPort port,
      int timeout, CancellationToken cancellationToken)
    {
      var retryAttempt = 0;
      // With a retry count of zero or less, the loop never runs and Timeout is returned without
      // opening the port.
      while (retryAttempt < _retryCount)
      {
        /* Wait for reconnect */
        await Task.Delay(200, cancellationToken).ConfigureAwait(false);

        /* Open port */
        if (!await port.OpenAsync(cancellationToken).ConfigureAwait(false))
          return Result.Error;

        /* Enter transparent mode */
        if (await EnterTransparentMode(port, cancellationToken).ConfigureAwait(false))
        {
          /* Wait for bootloader */
          await Task.Delay(200, cancellationToken).ConfigureAwait(false);

          if (await WaitForBootloaderStart(port, cancellationToken))
          {
            return Result.Ok;
          }

          /* Wait for boot start */
          using var cancellation = TimeCancellation.FromMilliseconds(Timeout);
          // A null match, returned on cancellation or a failed read, counts as no match, so the
          // attempt is retried.
          if ((await port.ReadRegexAsync(
                     BootStartRegex, cancellation.Token).ConfigureAwait(false))?.Success ?? false)
            return Result.Ok;
        }

        ++retryAttempt;
      }
      return Result.Timeout;
    }

    /// <summary>
    /// Only a single read is checked, so the reply must arrive within it; a failed read yields an
    /// empty string.
    /// </summary>
    private static async Task<bool> EnterTransparentMode(
      IPort port,
      CancellationToken cancellationToken)
    {
      /* Enter transparent mode */
      await port.WriteStringAsync(EnterTranspRequest, cancellationToken).ConfigureAwait(false);

      /* Check transparent mode started */
      if (!(await port.ReadStringAsync(Timeout, cancellationToken).ConfigureAwait(false))
        .Contains(EnterTranspResponse))
        return false;

      /* Dont need to wait for reply */
      await port.WriteStringAsync(StartYModemRequest, cancellationToken).ConfigureAwait(false);

      return true;
    }
  }
}
