using System;
using System.Threading;
using System.Threading.Tasks;

namespace Jalterex.FirmwareUpdater
{
  /// <summary>
  /// Provides extensions method <see cref="OpenAsync(IPort, CancellationToken)"/>
  /// and <see cref="OpenAsync(IPort, TimeSpan, CancellationToken)"/> for <see cref="IPort"/> objects.
  /// </summary>
  public static class PortOpenAsync
  {
    /// <summary>
    /// Opens the port.
    /// </summary>
    /// <param name="port">
    /// Port object.
    /// </param>
    /// <param name="cancellationToken">
    /// Cancellation token.
    /// </param>
    /// <returns>True on success. False otherwise.</returns>
    public static Task<bool> OpenAsync(
      this IPort port,
      CancellationToken cancellationToken = default)
    {
      // -1 means no timeout from Port itself. The open is bounded only by the token.
      return port.OpenAsync(-1, cancellationToken);
    }

    /// <summary>
    /// Opens the port.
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
    /// <returns>True on success. False otherwise.</returns>
    public static Task<bool> OpenAsync(
      this IPort port,
      TimeSpan timeout,
      CancellationToken cancellationToken = default)
    {
      // Converted to whole milliseconds, truncated. For example 2 s gives 2000; a span under 1 ms
      // gives 0, which Port treats as no timeout.
      return port.OpenAsync((int)(timeout.Ticks / TimeSpan.TicksPerMillisecond), cancellationToken);
    }
  }
}
