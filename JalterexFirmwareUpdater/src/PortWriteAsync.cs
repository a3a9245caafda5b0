using System;
using System.Threading;
using System.Threading.Tasks;

namespace Jalterex.FirmwareUpdater
{
  /// <summary>
  /// Provides extensions methods <see cref="WriteAsync(IPort, byte[], CancellationToken)"/>,
  /// <see cref="WriteAsync(IPort, byte[], TimeSpan, CancellationToken)"/>,
  /// <see cref="WriteAsync(IPort, byte[], int, int, CancellationToken)"/>,
  /// <see cref="WriteAsync(IPort, byte[], int, int, TimeSpan, CancellationToken)"/>,
  /// <see cref="WriteAsync(IPort, ArraySegment{byte}, CancellationToken)"/>,
  /// <see cref="WriteAsync(IPort, ArraySegment{byte}, TimeSpan, CancellationToken)"/> for <see cref="IPort"/> objects.
  /// </summary>
  public static class PortWriteAsync
  {
    /// <summary>
    /// Writes data from the buffer.
    /// </summary>
    /// <param name="port">
    /// Port object.
    /// </param>
    /// <param name="array">
    /// Buffer object.
    /// </param>
    /// <param name="cancellationToken">
    /// Cancellation token.
    /// </param>
    /// <returns>True on success. False otherwise.</returns>
    public static Task<bool> WriteAsync(
      this IPort port,
      byte[] array,
      CancellationToken cancellationToken = default)
    {
      // Sends the whole array. A null array throws NullReferenceException here.
      return port.WriteAsync(array, 0, array.Length, -1, cancellationToken);
    }

    /// <summary>
    /// Writes data from the buffer.
    /// </summary>
    /// <param name="port">
    /// Port object.
    /// </param>
    /// <param name="arraySegment">
    /// Buffer object.
    /// </param>
    /// <param name="cancellationToken">
    /// Cancellation token.
    /// </param>
    /// <returns>True on success. False otherwise.</returns>
    public static Task<bool> WriteAsync(
      this IPort port,
      ArraySegment<byte> arraySegment,
      CancellationToken cancellationToken = default)
    {
      // The segment's Offset and Count select the bytes; nothing else in the array is sent.
      return port.WriteAsync(arraySegment.Array, arraySegment.Offset, arraySegment.Count, -1, cancellationToken);
    }

    /// <summary>
    /// Writes data from the buffer.
    /// </summary>
    /// <param name="port">
    /// Port object.
    /// </param>
    /// <param name="array">
    /// Buffer object.
    /// </param>
    /// <param name="offset">
    /// Offset of data to write.
    /// </param>
    /// <param name="count">
    /// Number of bytes to write.
    /// </param>
    /// <param name="cancellationToken">
    /// Cancellation token.
    /// </param>
    /// <returns>True on success. False otherwise.</returns>
    public static Task<bool> WriteAsync(
      this IPort port,
      byte[] array,
      int offset,
      int count,
      CancellationToken cancellationToken = default)
    {
      // -1 gives no timeout in Port.
      return port.WriteAsync(array, offset, count, -1, cancellationToken);
    }

    /// <summary>
    /// Writes data from the buffer.
    /// </summary>
    /// <param name="port">
    /// Port object.
    /// </param>
    /// <param name="array">
    /// Buffer object.
    /// </param>
    /// <param name="timeout">
    /// Operation timeout. -1 means infinite wait.
    /// </param>
    /// <param name="cancellationToken">
    /// Cancellation token.
    /// </param>
    /// <returns>True on success. False otherwise.</returns>
    public static Task<bool> WriteAsync(
      this IPort port,
      byte[] array,
      int timeout,
      CancellationToken cancellationToken = default)
    {
      // Whole-array write with an explicit timeout in milliseconds.
      return port.WriteAsync(array, 0, array.Length, timeout, cancellationToken);
    }

    /// <summary>
    /// Writes data from the buffer.
    /// </summary>
    /// <param name="port">
    /// Port object.
    /// </param>
    /// <param name="arraySegment">
    /// Buffer object.
    /// </param>
    /// <param name="timeout">
    /// Operation timeout. -1 means infinite wait.
    /// </param>
    /// <param name="cancellationToken">
    /// Cancellation token.
    /// </param>
    /// <returns>True on success. False otherwise.</returns>
    public static Task<bool> WriteAsync(
      this IPort port,
      ArraySegment<byte> arraySegment,
      int timeout = -1,
      CancellationToken cancellationToken = default)
    {
      // The default -1 means no timeout.
      return port.WriteAsync(arraySegment.Array, arraySegment.Offset, arraySegment.Count, timeout, cancellationToken);
    }

    /// <summary>
    /// Writes data from the buffer.
    /// </summary>
    /// <param name="port">
    /// Port object.
    /// </param>
    /// <param name="array">
    /// Buffer object.
    /// </param>
    /// <param name="offset">
    /// Offset of data to write.
    /// </param>
    /// <param name="count">
    /// Number of bytes to write.
    /// </param>
    /// <param name="timeout">
    /// Operation timeout. -1 means infinite wait.
    /// </param>
    /// <param name="cancellationToken">
    /// Cancellation token.
    /// </param>
    /// <returns>True on success. False otherwise.</returns>
    public static Task<bool> WriteAsync(
      this IPort port,
      byte[] array,
      int offset,
      int count,
      int timeout,
      CancellationToken cancellationToken = default)
    {
      // Resolves to the IPort instance member, which C# prefers over this extension.
      return port.WriteAsync(array, offset, count, timeout, cancellationToken);
    }

    /// <summary>
    /// Writes data from the buffer.
    /// </summary>
    /// <param name="port">
    /// Port object.
    /// </param>
    /// <param name="array">
    /// Buffer object.
    /// </param>
    /// <param name="timeout">
    /// Operation timeout.
    /// </param>
    /// <param name="cancellationToken">
    /// Cancellation token.
    /// </param>
    /// <returns>True on success. False otherwise.</returns>
    public static Task<bool> WriteAsync(
      this IPort port,
      byte[] array,
      TimeSpan timeout,
      CancellationToken cancellationToken = default)
    {
      // Truncated to whole milliseconds before the write.
      return port.WriteAsync(array, 0, array.Length, (int)(timeout.Ticks / TimeSpan.TicksPerMillisecond), cancellationToken);
    }

    /// <summary>
    /// Writes data from the buffer.
    /// </summary>
    /// <param name="port">
    /// Port object.
    /// </param>
    /// <param name="arraySegment">
    /// Buffer object.
    /// </param>
    /// <param name="timeout">
    /// Operation timeout.
    /// </param>
    /// <param name="cancellationToken">
    /// Cancellation token.
    /// </param>
    /// <returns>True on success. False otherwise.</returns>
    public static Task<bool> WriteAsync(
      this IPort port,
      ArraySegment<byte> arraySegment,
      TimeSpan timeout,
      CancellationToken cancellationToken = default)
    {
      // Segment form with the same millisecond truncation.
      return port.WriteAsync(arraySegment.Array, arraySegment.Offset, arraySegment.Count, (int)(timeout.Ticks / TimeSpan.TicksPerMillisecond), cancellationToken);
    }

    /// <summary>
    /// Writes data from the buffer.
    /// </summary>
    /// <param name="port">
    /// Port object.
    /// </param>
    /// <param name="array">
    /// Buffer object.
    /// </param>
    /// <param name="offset">
    /// Offset of data to write.
    /// </param>
    /// <param name="count">
    /// Number of bytes to write.
    /// </param>
    /// <param name="timeout">
    /// Operation timeout.
    /// </param>
    /// <param name="cancellationToken">
    /// Cancellation token.
    /// </param>
    /// <returns>True on success. False otherwise.</returns>
    public static Task<bool> WriteAsync(
      this IPort port,
      byte[] array,
      int offset,
      int count,
      TimeSpan timeout,
      CancellationToken cancellationToken = default)
    {
      // Same millisecond truncation as the other TimeSpan overloads.
      return port.WriteAsync(array, offset, count, (int)(timeout.Ticks / TimeSpan.TicksPerMillisecond), cancellationToken);
    }
  }
}
