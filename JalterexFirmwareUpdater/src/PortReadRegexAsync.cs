using System;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;


namespace Jalterex.FirmwareUpdater
{
  /// <summary>
  /// Provides extensions methods <see cref="ReadRegexAsync(IPort, Regex, CancellationToken)"/>,
  /// <see cref="ReadRegexAsync(IPort, Regex, int, CancellationToken)"/>,
  /// <see cref="ReadRegexAsync(IPort, Regex, System.TimeSpan, CancellationToken)"/>
  /// for <see cref="IPort"/> objects.
  /// </summary>
  public static class PortReadRegexAsync
  {
    /// <summary>
    /// Reads data and matches <paramref name="regex"/> to the buffer.
    /// </summary>
    /// <param name="port">
    /// Port object.
    /// </param>
    /// <param name="regex">
    /// Regex used for timeout matching.
    /// </param>
    /// <param name="cancellationToken">
    /// Cancellation token.
    /// </param>
    /// <returns>
    /// Match not null result.
    /// Match with success property a false otherwise.
    /// </returns>
    public static Task<Match> ReadRegexAsync(
      this IPort port,
      Regex regex,
      CancellationToken cancellationToken = default)
    {
      // No timeout of its own. Each inner read is unbounded, so only the token ends a wait that
      // never matches.
      return ReadRegexAsyncImpl(port, regex, cancellationToken);
    }

    /// <summary>
    /// Reads data and matches <paramref name="regex"/> to the buffer.
    /// </summary>
    /// <param name="port">
    /// Port object.
    /// </param>
    /// <param name="regex">
    /// Regex used for timeout matching.
    /// </param>
    /// <param name="timeout">
    /// Opeation timeout. -1 means infinite timeouts.
    /// </param>
    /// <param name="cancellationToken">
    /// Cancellation token.
    /// </param>
    /// <returns>
    /// Match not null result.
    /// Match with success property a false otherwise.
    /// </returns>
    public static Task<Match> ReadRegexAsync(
      this IPort port,
      Regex regex,
      int timeout,
      CancellationToken cancellationToken = default)
    {
      // -1 skips the timeout wrapper. Any other value, even zero or negative, arms a timer via
      // CancelAfter.
      return ReadRegexAsyncImpl(port, regex, timeout, cancellationToken);
    }

    /// <summary>
    /// Reads data and matches <paramref name="regex"/> to the buffer.
    /// </summary>
    /// <param name="port">
    /// Port object.
    /// </param>
    /// <param name="regex">
    /// Regex used for timeout matching.
    /// </param>
    /// <param name="timeout">
    /// Opeation timeout. -1 means infinite timeouts.
    /// </param>
    /// <param name="cancellationToken">
    /// Cancellation token.
    /// </param>
    /// <returns>
    /// Match not null result.
    /// Match with success property a false otherwise.
    /// </returns>
    public static Task<Match> ReadRegexAsync(
      this IPort port,
      Regex regex,
      TimeSpan timeout,
      CancellationToken cancellationToken = default)
    {
      // The span is cut to whole milliseconds before choosing a path. InfiniteTimeSpan becomes -1
      // and so takes the untimed path.
      return ReadRegexAsyncImpl(port, regex, (int)(timeout.Ticks / TimeSpan.TicksPerMillisecond), cancellationToken);
    }

    #region Private methods
    private static async Task<Match> ReadRegexAsyncImpl(IPort port, Regex regex, CancellationToken cancellationToken)
    {
      // Each read takes at most 1024 bytes. Longer replies build up across iterations in str.
      var buffer = new byte[1024];
      var str = new StringBuilder();

      try
      {
        while (!cancellationToken.IsCancellationRequested)
        {
          // Each read passes the token but no timeout, so a single read lasts until data arrives
          // or the token is cancelled.
          var result = await port.ReadAsync(buffer, cancellationToken).ConfigureAwait(false);
          if (result < 0)
          {
            // A failed read ends the search with null, not with an unsuccessful Match. Callers
            // must check for null.
            return null;
          }
          else if (result > 0)
          {
            // Bytes above 0x7F decode as '?' under ASCII, so patterns should match only 7-bit
            // text.
            str.Append(Encoding.ASCII.GetString(buffer, 0, result));
          }

          // The whole text received so far is matched again on every pass. A match can therefore
          // span several reads, at the cost of rescanning.
          var match = regex.Match(str.ToString());
          if (match.Success)
          {
            return match;
          }
        }

        // Reaching here means the token was cancelled between reads. Like the catch below, it
        // yields null.
        return null;
      }
      catch (OperationCanceledException)
      {
        return null;
      }
    }

    private static Task<Match> ReadRegexAsyncImpl(IPort port, Regex regex, int timeout, CancellationToken cancellationToken)
    {
      // Only exactly -1 means no timeout in this overload, unlike Port, which ignores every value
      // of zero or less.
      if (timeout == -1)
      {
        /* Returns result */
        return ReadRegexAsyncImpl(port, regex, cancellationToken);
      }
      else
      {
        async Task<Match> ReadRegexAsyncOperation()
        {
          if (cancellationToken.CanBeCanceled)
          {
            // The timeout source is created outside the using so that finally can dispose it after
            // the linked source.
            var timeoutCancellationTokenSource = new CancellationTokenSource();
            try
            {
              // The linked token cancels when either the timer fires or the caller cancels.
              using var cancellationTokenSource = CancellationTokenSource.CreateLinkedTokenSource(timeoutCancellationTokenSource.Token, cancellationToken);
              {
                /* Cancel after period */
                timeoutCancellationTokenSource.CancelAfter(timeout);

                /* Returns result */
                return await ReadRegexAsyncImpl(port, regex, cancellationTokenSource.Token).ConfigureAwait(false);
              }
            }
            finally
            {
              timeoutCancellationTokenSource?.Dispose();
            }
          }
          else
          {
            // The caller's token can never be cancelled, so the timer's own token is passed on
            // without linking.
            var timeoutCancellationTokenSource = new CancellationTokenSource();
            try
            {
              /* Cancel after period */
              timeoutCancellationTokenSource.CancelAfter(timeout);

              /* Returns result */
              return await ReadRegexAsyncImpl(port, regex, timeoutCancellationTokenSource.Token).ConfigureAwait(false);
            }
            finally
            {
              timeoutCancellationTokenSource?.Dispose();
            }
          }
        }

        /* Returns operation */
        return ReadRegexAsyncOperation();
      }
    }
    #endregion Private methods
  }
}
