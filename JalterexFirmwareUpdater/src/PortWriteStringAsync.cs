using System;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Jalterex.FirmwareUpdater
{

  /// <summary>
  /// Provides extensions methods <see cref="WriteStringAsync(IPort, string, CancellationToken)"/>,
  /// <see cref="WriteStringAsync(IPort, string, TimeSpan, CancellationToken)"/>,
  /// for <see cref="IPort"/> objects.
  /// </summary>
  public static class PortWriteStringAsync
  {
    /// <summary>
    /// Writes string to the port.
    /// </summary>
    /// <param name="port">
    /// Port object.
    /// </param>
    /// <param name="text">
    /// Buffer object.
    /// </param>
    /// <param name="cancellationToken">
    /// Cancellation token.
    /// </param>
    /// <returns>True on success. False otherwise.</returns>
    public static Task<bool> WriteStringAsync(
      this IPort port,
      string text,
      CancellationToken cancellationToken = default)
    {
      // ASCII encoding turns each character outside 0 to 127 into '?'. A null text throws from
      // GetBytes.
      return port.WriteAsync(Encoding.ASCII.GetBytes(text), -1, cancellationToken);
    }

    /// <summary>
    /// Writes string to the port.
    /// </summary>
    /// <param name="port">
    /// Port object.
    /// </param>
    /// <param name="text">
    /// Buffer object.
    /// </param>
    /// <param name="timeout">
    /// Operation timeout.
    /// </param>
    /// <param name="cancellationToken">
    /// Cancellation token.
    /// </param>
    /// <returns>True on success. False otherwise.</returns>
    public static Task<bool> WriteStringAsync(
      this IPort port,
      string text,
      int timeout,
      CancellationToken cancellationToken = default)
    {
      // The byte count sent equals the length of the string, because ASCII uses one byte per
      // character.
      return port.WriteAsync(Encoding.ASCII.GetBytes(text), timeout, cancellationToken);
    }

    /// <summary>
    /// Writes string to the port.
    /// </summary>
    /// <param name="port">
    /// Port object.
    /// </param>
    /// <param name="text">
    /// Buffer object.
    /// </param>
    /// <param name="timeout">
    /// Operation timeout.
    /// </param>
    /// <param name="cancellationToken">
    /// Cancellation token.
    /// </param>
    /// <returns>True on success. False otherwise.</returns>
    public static Task<bool> WriteStringAsync(
      this IPort port,
      string text,
      TimeSpan timeout,
      CancellationToken cancellationToken = default)
    {
      // The timeout is truncated to whole milliseconds.
      return port.WriteAsync(Encoding.ASCII.GetBytes(text), (int)(timeout.Ticks / TimeSpan.TicksPerMillisecond), cancellationToken);
    }
  }
}
