using System;
using System.Threading;
using System.Threading.Tasks;

namespace Jalterex.FirmwareUpdater
{
  /// <summary>
  /// Provides extensions method <see cref="WaitForArrivalAsync(IPort, TimeSpan, CancellationToken)"/>
  /// and <see cref="WaitForArrivalAsync(IPort, int, CancellationToken)"/> for <see cref="IPort"/> objects.
  /// </summary>
  public static class PortWaitForArrivalAsync
  {
    /// <summary>
    /// Waits for the port arrival.
    /// </summary>
    /// <param name="port">
    /// Port object.
    /// </param>
    /// <param name="cancellationToken">
    /// Cancellation token.
    /// </param>
    /// <returns>True on success. False otherwise.</returns>
    public static Task<bool> WaitForArrivalAsync(
      this IPort port,
      CancellationToken cancellationToken = default)
    {
      // No timeout: only the token or the arrival event ends the wait.
      return port.WaitForArrivalAsync(-1, cancellationToken);
    }

    /// <summary>
    /// Waits for the port arrival.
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
    public static Task<bool> WaitForArrivalAsync(
      this IPort port,
      int timeout,
      CancellationToken cancellationToken = default)
    {
      // This resolves to the IPort instance member, because C# prefers instance methods over
      // extensions with the same signature.
      return port.WaitForArrivalAsync(timeout, cancellationToken);
    }


    /// <summary>
    /// Waits for the port arrival.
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
    public static Task<bool> WaitForArrivalAsync(
      this IPort port,
      TimeSpan timeout,
      CancellationToken cancellationToken = default)
    {
      // Truncated to whole milliseconds; InfiniteTimeSpan becomes -1.
      return port.WaitForArrivalAsync((int)(timeout.Ticks / TimeSpan.TicksPerMillisecond), cancellationToken);
    }
  }
}
