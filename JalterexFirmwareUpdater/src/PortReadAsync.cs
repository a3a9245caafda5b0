using System;
using System.Threading;
using System.Threading.Tasks;

namespace Jalterex.FirmwareUpdater
{
  /// <summary>
  /// Provides extensions methods <see cref="ReadAsync(IPort, byte[], CancellationToken)"/>,
  /// <see cref="ReadAsync(IPort, byte[], TimeSpan, CancellationToken)"/>,
  /// <see cref="ReadAsync(IPort, byte[], int, int, CancellationToken)"/>,
  /// <see cref="ReadAsync(IPort, byte[], int, int, TimeSpan, CancellationToken)"/>,
  /// <see cref="ReadAsync(IPort, ArraySegment{byte}, CancellationToken)"/>,
  /// <see cref="ReadAsync(IPort, ArraySegment{byte}, TimeSpan, CancellationToken)"/> for <see cref="IPort"/> objects.
  /// </summary>
  public static class PortReadAsync
  {
    /// <summary>
    /// Reads data to the buffer.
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
    /// <returns>Bytes read.</returns>
    public static Task<int> ReadAsync(
      this IPort port,
      byte[] array,
      CancellationToken cancellationToken = default)
    {
      // Reads into the whole array. A null array throws NullReferenceException here, before the
      // port is called.
      return port.ReadAsync(array, 0, array.Length, -1, cancellationToken);
    }

    /// <summary>
    /// Reads data to the buffer.
    /// </summary>
    /// <param name="port">
    /// Port object.
    /// </param>
    /// <param name="array">
    /// Buffer object.
    /// </param>
    /// <param name="offset">
    /// Offset of the data to read.
    /// </param>
    /// <param name="count">
    /// Number of bytes to read.
    /// </param>
    /// <param name="cancellationToken">
    /// Cancellation token.
    /// </param>
    /// <returns>Bytes read.</returns>
    public static Task<int> ReadAsync(
      this IPort port,
      byte[] array,
      int offset,
      int count,
      CancellationToken cancellationToken = default)
    {
      // Same as the timed overload with -1, which Port treats as no timeout.
      return port.ReadAsync(array, offset, count, -1, cancellationToken);
    }

    /// <summary>
    /// Reads data to the buffer.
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
    /// <returns>Bytes read.</returns>
    public static Task<int> ReadAsync(
      this IPort port,
      ArraySegment<byte> arraySegment,
      CancellationToken cancellationToken = default)
    {
      // The segment's own offset and count are used. A default ArraySegment has a null Array,
      // which is passed on as is.
      return port.ReadAsync(arraySegment.Array, arraySegment.Offset, arraySegment.Count, -1, cancellationToken);
    }

    /// <summary>
    /// Reads data to the buffer.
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
    /// <returns>Bytes read.</returns>
    public static Task<int> ReadAsync(
      this IPort port,
      byte[] array,
      int timeout = -1,
      CancellationToken cancellationToken = default)
    {
      // The default -1 leaves the read bounded only by the token. Any value of zero or less does
      // the same.
      return port.ReadAsync(array, 0, array.Length, timeout, cancellationToken);
    }

    /// <summary>
    /// Reads data to the buffer.
    /// </summary>
    /// <param name="port">
    /// Port object.
    /// </param>
    /// <param name="array">
    /// Buffer object.
    /// </param>
    /// <param name="offset">
    /// Offset of the data to read.
    /// </param>
    /// <param name="count">
    /// Number of bytes to read.
    /// </param>
    /// <param name="timeout">
    /// Operation timeout. -1 means infinite wait.
    /// </param>
    /// <param name="cancellationToken">
    /// Cancellation token.
    /// </param>
    /// <returns>Bytes read.</returns>
    public static Task<int> ReadAsync(
      this IPort port,
      byte[] array,
      int offset,
      int count,
      int timeout = -1,
      CancellationToken cancellationToken = default)
    {
      // This calls the IPort instance member, not this extension. C# prefers an instance method
      // whose signature matches.
      return port.ReadAsync(array, offset, count, timeout, cancellationToken);
    }

    /// <summary>
    /// Reads data to the buffer.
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
    /// <returns>Bytes read.</returns>
    public static Task<int> ReadAsync(
      this IPort port,
      ArraySegment<byte> arraySegment,
      int timeout = -1,
      CancellationToken cancellationToken = default)
    {
      // The segment fills from its own Offset; the return value counts from that offset, not from
      // the start of the array.
      return port.ReadAsync(arraySegment.Array, arraySegment.Offset, arraySegment.Count, timeout, cancellationToken);
    }

    /// <summary>
    /// Reads data to the buffer.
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
    /// <returns>Bytes read.</returns>
    public static Task<int> ReadAsync(
      this IPort port,
      byte[] array,
      TimeSpan timeout,
      CancellationToken cancellationToken = default)
    {
      // TimeSpan is cut to whole milliseconds. For example 250 ms gives 250; InfiniteTimeSpan
      // gives -1.
      return port.ReadAsync(array, 0, array.Length, (int)(timeout.Ticks / TimeSpan.TicksPerMillisecond), cancellationToken);
    }

    /// <summary>
    /// Reads data to the buffer.
    /// </summary>
    /// <param name="port">
    /// Port object.
    /// </param>
    /// <param name="array">
    /// Buffer object.
    /// </param>
    /// <param name="offset">
    /// Offset of the data to read.
    /// </param>
    /// <param name="count">
    /// Number of bytes to read.
    /// </param>
    /// <param name="timeout">
    /// Operation timeout.
    /// </param>
    /// <param name="cancellationToken">
    /// Cancellation token.
    /// </param>
    /// <returns>Bytes read.</returns>
    public static Task<int> ReadAsync(
      this IPort port,
      byte[] array,
      int offset,
      int count,
      TimeSpan timeout,
      CancellationToken cancellationToken = default)
    {
      // Same truncation to milliseconds as the other TimeSpan overloads. Spans under 1 ms mean no
      // timeout.
      return port.ReadAsync(array, offset, count, (int)(timeout.Ticks / TimeSpan.TicksPerMillisecond), cancellationToken);
    }

    /// <summary>
    /// Reads data to the buffer.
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
    /// <returns>Bytes read.</returns>
    public static Task<int> ReadAsync(
      this IPort port,
      ArraySegment<byte> arraySegment,
      TimeSpan timeout,
      CancellationToken cancellationToken = default)
    {
      // Segment and TimeSpan form. Both conversions are the same as in the overloads above.
      return port.ReadAsync(arraySegment.Array, arraySegment.Offset, arraySegment.Count, (int)(timeout.Ticks / TimeSpan.TicksPerMillisecond), cancellationToken);
    }
  }
}
