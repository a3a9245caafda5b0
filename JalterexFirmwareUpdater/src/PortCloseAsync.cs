using System;
using System.Threading;
using System.Threading.Tasks;

namespace Jalterex.FirmwareUpdater
{
  /// <summary>
  /// Provides extensions method <see cref="CloseAsync(IPort, CancellationToken)"/>
  /// and <see cref="CloseAsync(IPort, TimeSpan, CancellationToken)"/> for <see cref="IPort"/> objects.
  /// </summary>
  public static class PortCloseAsync
  {
    /// <summary>
    /// Closes the port.
    /// </summary>
    /// <param name="port">
    /// Port object.
    /// </param>
    /// <param name="cancellationToken">
    /// Cancellation token.
    /// </param>
    /// <returns>True on success. False otherwise.</returns>
    public static Task<bool> CloseAsync(
      this IPort port,
      CancellationToken cancellationToken = default)
    {
      // -1 is not positive, so Port applies no timeout of its own and only the token can stop the
      // close.
      return port.CloseAsync(-1, cancellationToken);
    }

    /// <summary>
    /// Closes the port.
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
    /// <exception cref="ArgumentNullException">
    /// Port is null.
    /// </exception>
    /// <returns>True on success. False otherwise.</returns>
    public static Task<bool> CloseAsync(
      this IPort port,
      TimeSpan timeout,
      CancellationToken cancellationToken = default)
    {
      // Whole milliseconds, truncated. For example 1.5 s gives 1500, 0.4 ms gives 0 (no timeout),
      // and TimeSpan.InfiniteTimeSpan gives -1.
      return port.CloseAsync((int)(timeout.Ticks / TimeSpan.TicksPerMillisecond), cancellationToken);
    }
  }
}
