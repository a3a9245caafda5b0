using System;
using System.Threading;
using System.Threading.Tasks;

namespace Jalterex.FirmwareUpdater
{
  /// <summary>
  /// Provides extensions method <see cref="WaitForRemovalAsync(IPort, TimeSpan, CancellationToken)"/>
  /// and <see cref="WaitForRemovalAsync(IPort, int, CancellationToken)"/> for <see cref="IPort"/> objects.
  /// </summary>
  public static class PortWaitForRemovalAsync
  {
    /// <summary>
    /// Waits for the port removal.
    /// </summary>
    /// <param name="port">
    /// Port object.
    /// </param>
    /// <param name="cancellationToken">
    /// Cancellation token.
    /// </param>
    /// <returns>True on success. False otherwise.</returns>
    public static Task<bool> WaitForRemovalAsync(
      this IPort port,
      CancellationToken cancellationToken = default)
    {
      // No timeout: only the token or the removal event ends the wait.
      return port.WaitForRemovalAsync(-1, cancellationToken);
    }

    /// <summary>
    /// Waits for the port removal.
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
    public static Task<bool> WaitForRemovalAsync(
      this IPort port,
      int timeout,
      CancellationToken cancellationToken = default)
    {
      // This resolves to the IPort instance member, not to this extension.
      return port.WaitForRemovalAsync(timeout, cancellationToken);
    }


    /// <summary>
    /// Waits for the port removal.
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
    public static Task<bool> WaitForRemovalAsync(
      this IPort port,
      TimeSpan timeout,
      CancellationToken cancellationToken = default)
    {
      // Truncated to whole milliseconds; a span under 1 ms becomes 0, which Port treats as no
      // timeout.
      return port.WaitForRemovalAsync((int)(timeout.Ticks / TimeSpan.TicksPerMillisecond), cancellationToken);
    }
  }
}
