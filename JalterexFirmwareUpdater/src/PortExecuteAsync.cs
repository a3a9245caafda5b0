/*
 * Extension helpers for request/response exchanges: send a command and await a regex match, or
 * hand the port to an operation object.
 */
using System;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;

namespace Jalterex.FirmwareUpdater
{
  public static class PortExecuteAsync
  {
    public static async Task<Match> ExecuteAsync(
      this IPort port,
      string command,
      Regex regex,
      CancellationToken cancellationToken)
    {
      // Failed writes are retried with no delay; if the token is cancelled first, the read below
      // returns null.
      while (!cancellationToken.IsCancellationRequested)
      {
        if (await port.WriteStringAsync(command, cancellationToken).ConfigureAwait(false))
          break;
      }

      return await port.ReadRegexAsync(regex, cancellationToken).ConfigureAwait(false);
    }

    public static async Task<TResult> ExecuteAsync<TResult>(
      this IPort port,
      IOperation<TResult> operation,
      int timeout = -1,
      CancellationToken cancellationToken = default)
    {
      return await operation.TryExecute(port, timeout, cancellationToken).ConfigureAwait(false);
    }
  }
}
