using System;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Jalterex.FirmwareUpdater
{
  /// <summary>
  /// Provides extensions methods <see cref="ReadStringAsync(IPort, CancellationToken)"/>,
  /// <see cref="ReadStringAsync(IPort, TimeSpan, CancellationToken)"/>,
  /// for <see cref="IPort"/> objects.
  /// </summary>
  public static class PortReadStringAsync
  {
    /// <summary>
    /// Reads all available string from the port.
    /// </summary>
    /// <param name="port">
    /// Port object.
    /// </param>
    /// <param name="cancellationToken">
    /// Cancellation token.
    /// </param>
    /// <returns>
    /// String read.
    /// </returns>
    public static Task<string> ReadStringAsync(
      this IPort port,
      CancellationToken cancellationToken = default)
    {
      // -1 reaches Port, which applies no timeout.
      return ReadStringAsync(port, -1, cancellationToken);
    }

    /// <summary>
    /// Reads all available string from the port.
    /// </summary>
    /// <param name="port">
    /// Port object.
    /// </param>
    /// <param name="timeout">
    /// Operation timeout.
    /// </param>
    /// <param name="cancellationToken">
    /// Cancellation token.
    /// </param>
    /// <returns>
    /// String read.
    /// </returns>
    public static async Task<string> ReadStringAsync(
      this IPort port,
      int timeout,
      CancellationToken cancellationToken = default)
    {
      // One read of at most 1024 bytes. Text longer than that, or arriving later, is not included.
      var buffer = new byte[1024];
      var result = await port.ReadAsync(buffer, timeout, cancellationToken).ConfigureAwait(false);
      // A failed, cancelled or empty read yields String.Empty, never null. Non-ASCII bytes decode
      // as '?'.
      return (result > 0) ? Encoding.ASCII.GetString(buffer, 0, result) : String.Empty;
    }

    /// <summary>
    /// Reads all available string from the port.
    /// </summary>
    /// <param name="port">
    /// Port object.
    /// </param>
    /// <param name="timeout">
    /// Operation timeout.
    /// </param>
    /// <param name="cancellationToken">
    /// Cancellation token.
    /// </param>
    /// <returns>
    /// String read.
    /// </returns>
    public static Task<string> ReadStringAsync(
      this IPort port,
      TimeSpan timeout,
      CancellationToken cancellationToken = default)
    {
      // Converted to whole milliseconds and truncated. For example 10 s gives 10000.
      return ReadStringAsync(port, (int)(timeout.Ticks / TimeSpan.TicksPerMillisecond), cancellationToken);
    }
  }
}
