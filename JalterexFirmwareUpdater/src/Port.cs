using NLog;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Jalterex.FirmwareUpdater
{
  /// <summary>
  /// Base implementation of it port.
  /// </summary>
  public abstract class Port : IPort, IDisposable
  {
    protected readonly Logger Log;
    /// <summary>
    /// A count of one lets only one operation run on this port at a time. Every public method tries
    /// it with a zero wait, so a call made while another is running fails at once instead of
    /// queueing.
    /// </summary>
    private readonly SemaphoreSlim _lock = new SemaphoreSlim(1, 1);
    private DeviceType _deviceType;

    /// <summary>
    /// Initializes a new instance of the <see cref="Port"/> class.
    /// </summary>
    /// <param name="type">The type of port</param>
    /// <param name="name">The name of port</param>
    protected Port(PortType type, string name, DeviceType deviceType = DeviceType.Unknown)
    {
      // Each port gets its own logger named after the port, so log lines from several ports can be
      // told apart.
      Log = LogManager.GetLogger($"PORT[{name}]");
      Log.Info("Created");

      Type = type;
      Name = name;
      _deviceType = deviceType;
    }

    #region IPort members

    /// <inheritdoc />
    public PortType Type { get; }

    /// <inheritdoc />
    public string Name { get; }

    /// <inheritdoc />
    public DeviceType DeviceType
    {
      get => _deviceType;
    }

    /// <inheritdoc />
    public void SetDeviceType(DeviceType deviceType)
    {
      // Log
      Log.Info($"DeviceType <= {deviceType}");

      // Set
      _deviceType = deviceType;
    }

    /// <inheritdoc />
    public async Task<bool> OpenAsync(int timeout, CancellationToken cancellationToken = default)
    {
      // Check if lock is unlocked
      if (!_lock.Wait(0, cancellationToken))
      {
        // SemaphoreSlim.Wait throws OperationCanceledException when the token is already
        // cancelled. That happens before the try block, so the exception reaches the caller
        // instead of becoming false.
        Log.Error("Open failed. Unable to aquire lock.");
        return false;
      }

      // Check if need to add timeout
      CancellationTokenSource timeoutCancellationTokenSource = null;
      // When the caller's token cannot be cancelled, both variables end up holding the same
      // source. Disposing it twice in finally does no harm, because
      // CancellationTokenSource.Dispose may be called repeatedly.
      CancellationTokenSource cancellationTokenSource = null;

      try
      {
        // Check if need to create timeout cancellation token
        if (timeout > 0)
        {
          // Create timeout cancellation token source
          timeoutCancellationTokenSource = new CancellationTokenSource();
          // Only a positive timeout is applied. Zero or a negative value, including the -1 the
          // extension overloads pass, leaves the call bound only by the caller's token.
          timeoutCancellationTokenSource.CancelAfter(timeout);

          // Update token object
          cancellationTokenSource = cancellationToken.CanBeCanceled ?
            CancellationTokenSource.CreateLinkedTokenSource(timeoutCancellationTokenSource.Token, cancellationToken) :
            timeoutCancellationTokenSource;

          // Reasign token
          cancellationToken = cancellationTokenSource.Token;
        }

        // Execute operation
        var result = await OpenImpl(cancellationToken).ConfigureAwait(false);
        // The Impl result is passed through unchanged. Only exceptions are turned into false here.
        if (result)
        {
          Log.Info("Opened");
        }
        else
        {
          Log.Error("Open failed.");
        }

        return result;
      }
      catch (OperationCanceledException)
      {
        // A timeout and a caller cancellation both land here, because they share the linked token.
        // The log cannot tell them apart.
        Log.Error("Open cancelled.");
        return false;
      }
      catch (Exception ex)
      {
        Log.Error(ex, "Open failed.");
        return false;
      }
      finally
      {
        // Release lock
        _lock.Release();

        // Release cancellation
        cancellationTokenSource?.Dispose();
        // The lock is released before the token sources are disposed, so the next caller can start
        // even if disposal is slow.
        timeoutCancellationTokenSource?.Dispose();
      }
    }

    /// <inheritdoc />
    public async Task<bool> CloseAsync(int timeout, CancellationToken cancellationToken = default)
    {
      // Check if lock is unlocked
      if (!_lock.Wait(0, cancellationToken))
      {
        // Close uses the same non-waiting lock as Open. A Close issued while a Read or Write is in
        // progress fails instead of interrupting it.
        Log.Error("Close failed. Unable to aquire lock.");
        return false;
      }

      // Check if need to add timeout
      CancellationTokenSource timeoutCancellationTokenSource = null;
      CancellationTokenSource cancellationTokenSource = null;

      try
      {
        // Check if need to create timeout cancellation token
        if (timeout > 0)
        {
          // Create timeout cancellation token source
          timeoutCancellationTokenSource = new CancellationTokenSource();
          // Same timeout rule as Open: the timer is armed only when the timeout is greater than
          // zero.
          timeoutCancellationTokenSource.CancelAfter(timeout);

          // Update token object
          cancellationTokenSource = cancellationToken.CanBeCanceled ?
            CancellationTokenSource.CreateLinkedTokenSource(timeoutCancellationTokenSource.Token, cancellationToken) :
            timeoutCancellationTokenSource;

          // Reasign token
          cancellationToken = cancellationTokenSource.Token;
        }

        // Execute operation
        var result = await CloseImpl(cancellationToken).ConfigureAwait(false);
        if (result)
        {
          Log.Info("Closed");
        }
        else
        {
          Log.Error("Close failed.");
        }

        return result;
      }
      catch (OperationCanceledException)
      {
        Log.Error("Close cancelled.");
        return false;
      }
      catch (Exception ex)
      {
        Log.Error(ex, "Close failed.");
        return false;
      }
      finally
      {
        // Release lock
        _lock.Release();

        // Release cancellation
        cancellationTokenSource?.Dispose();
        timeoutCancellationTokenSource?.Dispose();
      }
    }

    /// <inheritdoc />
    public async Task<bool> WriteAsync(byte[] array, int offset, int count, int timeout, CancellationToken cancellationToken = default)
    {
      // Check if lock is unlocked
      if (!_lock.Wait(0, cancellationToken))
      {
        // Only this lock failure is logged as a warning; every other failure here is logged as an
        // error.
        Log.Warn("Write failed. Unable to aquire lock.");
        return false;
      }

      // Check if need to add timeout
      CancellationTokenSource timeoutCancellationTokenSource = null;
      CancellationTokenSource cancellationTokenSource = null;

      try
      {
        // Check if need to create timeout cancellation token
        if (timeout > 0)
        {
          // Create timeout cancellation token source
          timeoutCancellationTokenSource = new CancellationTokenSource();
          // The timeout covers only WriteImpl and the logging before it. Lock acquisition never
          // waits.
          timeoutCancellationTokenSource.CancelAfter(timeout);

          // Update token object
          cancellationTokenSource = cancellationToken.CanBeCanceled ?
            CancellationTokenSource.CreateLinkedTokenSource(timeoutCancellationTokenSource.Token, cancellationToken) :
            timeoutCancellationTokenSource;

          // Reasign token
          cancellationToken = cancellationTokenSource.Token;
        }

        // Trace
        Log.Info($"Writing {count} bytes:\n{PritifyOperator.Pritify(array, offset, count)}");

        // Execute operation
        var result = await WriteImpl(array, offset, count, cancellationToken).ConfigureAwait(false);
        // WriteImpl reports success as one bool. This layer has no count of partly written bytes.
        if (result)
        {
          Log.Debug("Written.");
        }
        else
        {
          Log.Error("Write failed.");
        }

        return result;
      }
      catch (OperationCanceledException)
      {
        Log.Error("Write cancelled");
        return false;
      }
      catch (Exception ex)
      {
        Log.Error(ex, "Write failed.");
        return false;
      }
      finally
      {
        // Release lock
        _lock.Release();

        // Release cancellation
        cancellationTokenSource?.Dispose();
        timeoutCancellationTokenSource?.Dispose();
      }
    }

    /// <inheritdoc />
    public async Task<int> ReadAsync(byte[] array, int offset, int count, int timeout, CancellationToken cancellationToken = default)
    {
      // Check if lock is unlocked
      if (!_lock.Wait(0, cancellationToken))
      {
        Log.Error("Read failed. Unable to aquire lock.");
        // -1 means the lock was busy, the read was cancelled or it threw. It matches the value
        // ReadImpl uses for failure.
        return -1;
      }

      // Check if need to add timeout
      CancellationTokenSource timeoutCancellationTokenSource = null;
      CancellationTokenSource cancellationTokenSource = null;

      try
      {
        // Check if need to create timeout cancellation token
        if (timeout > 0)
        {
          // Create timeout cancellation token source
          timeoutCancellationTokenSource = new CancellationTokenSource();
          // For reads the timer bounds how long ReadImpl may wait for data before the linked token
          // cancels it.
          timeoutCancellationTokenSource.CancelAfter(timeout);

          // Update token object
          cancellationTokenSource = cancellationToken.CanBeCanceled ?
            CancellationTokenSource.CreateLinkedTokenSource(timeoutCancellationTokenSource.Token, cancellationToken) :
            timeoutCancellationTokenSource;

          // Reasign token
          cancellationToken = cancellationTokenSource.Token;
        }

        // Execute operation
        var result = await ReadImpl(array, offset, count, cancellationToken).ConfigureAwait(false);
        // A zero result is logged as a failure but still returned as 0, not -1. Callers must treat
        // 0 and negative values differently.
        if (result > 0)
        {
          // Only the bytes actually read, from offset to offset plus result, are written to the
          // log.
          Log.Info($"Read {result} bytes:\n{PritifyOperator.Pritify(array, offset, result)}");
        }
        else
        {
          Log.Error($"Read failed ({result})");
        }

        return result;
      }
      catch (OperationCanceledException)
      {
        Log.Error("Read cancelled");
        return -1;
      }
      catch (Exception ex)
      {
        Log.Error(ex, "Read failed");
        return -1;
      }
      finally
      {
        // Release lock
        _lock.Release();

        // Release cancellation
        cancellationTokenSource?.Dispose();
        timeoutCancellationTokenSource?.Dispose();
      }
    }

    /// <inheritdoc />
    public async Task<bool> WaitForRemovalAsync(int timeout, CancellationToken cancellationToken = default)
    {
      // Check if lock is unlocked
      if (!_lock.Wait(0, cancellationToken))
      {
        Log.Error("Wait for removal failed. Unable to aquire lock.");
        return false;
      }

      // Check if need to add timeout
      CancellationTokenSource timeoutCancellationTokenSource = null;
      CancellationTokenSource cancellationTokenSource = null;

      try
      {
        // Check if need to create timeout cancellation token
        if (timeout > 0)
        {
          // Create timeout cancellation token source
          timeoutCancellationTokenSource = new CancellationTokenSource();
          // Removal and arrival waits go through the same lock, so no read or write can run on
          // this port during such a wait.
          timeoutCancellationTokenSource.CancelAfter(timeout);

          // Update token object
          cancellationTokenSource = cancellationToken.CanBeCanceled ?
            CancellationTokenSource.CreateLinkedTokenSource(timeoutCancellationTokenSource.Token, cancellationToken) :
            timeoutCancellationTokenSource;

          // Reasign token
          cancellationToken = cancellationTokenSource.Token;
        }

        // Trace
        Log.Info($"Waiting for removal ...");

        // Execute operation
        var result = await WaitForRemovalImpl(cancellationToken).ConfigureAwait(false);
        if (result)
        {
          Log.Info("Wait for removal completed.");
        }
        else
        {
          Log.Error("Wait for removal failed.");
        }

        return result;
      }
      catch (OperationCanceledException)
      {
        Log.Error("Wait for removal cancelled.");
        return false;
      }
      catch (Exception ex)
      {
        Log.Error(ex, "Wait for removal failed.");
        return false;
      }
      finally
      {
        // Release lock
        _lock.Release();

        // Release cancellation
        cancellationTokenSource?.Dispose();
        timeoutCancellationTokenSource?.Dispose();
      }
    }

    /// <inheritdoc />
    public async Task<bool> WaitForArrivalAsync(int timeout, CancellationToken cancellationToken = default)
    {
      // Check if lock is unlocked
      if (!_lock.Wait(0, cancellationToken))
      {
        Log.Error("Wait for arrival failed. Unable to aquire lock.");
        return false;
      }

      // Check if need to add timeout
      CancellationTokenSource timeoutCancellationTokenSource = null;
      CancellationTokenSource cancellationTokenSource = null;

      try
      {
        // Check if need to create timeout cancellation token
        if (timeout > 0)
        {
          // Create timeout cancellation token source
          timeoutCancellationTokenSource = new CancellationTokenSource();
          // The arrival wait is bounded the same way. With no positive timeout it ends only when
          // the caller's token is cancelled or the event fires.
          timeoutCancellationTokenSource.CancelAfter(timeout);

          // Update token object
          cancellationTokenSource = cancellationToken.CanBeCanceled ?
            CancellationTokenSource.CreateLinkedTokenSource(timeoutCancellationTokenSource.Token, cancellationToken) :
            timeoutCancellationTokenSource;

          // Reasign token
          cancellationToken = cancellationTokenSource.Token;
        }

        // Trace
        Log.Info($"Waiting for arrival ...");

        // Execute operation
        var result = await WaitForArrivalImpl(cancellationToken).ConfigureAwait(false);
        if (result)
        {
          Log.Info("Wait for arrival completed.");
        }
        else
        {
          Log.Error("Wait for arrival failed.");
        }

        return result;
      }
      catch (OperationCanceledException)
      {
        Log.Error("Wait for arrival cancelled.");
        return false;
      }
      catch (Exception ex)
      {
        Log.Error(ex, "Wait for arrival failed.");
        return false;
      }
      finally
      {
        // Release lock
        _lock.Release();

        // Release cancellation
        cancellationTokenSource?.Dispose();
        timeoutCancellationTokenSource?.Dispose();
      }
    }
    #endregion

    #region IDisposable methods

    /// <inheritdoc />
    public virtual void Dispose() { }

    #endregion IDisposable methods

    #region Abstract methods

    /// <summary>
    /// Opens port implemetation.
    /// </summary>
    /// <param name="cancellationToken">
    /// Cancellation token which is combined with connection timeout.
    /// Both can cancel operation through the token.
    /// </param>
    /// <returns>
    /// True - port opened successfully.
    /// False - otherwise.
    /// </returns>
    protected abstract Task<bool> OpenImpl(CancellationToken cancellationToken);

    /// <summary>
    /// Closes port implementation.
    /// </summary>
    /// <param name="cancellationToken">
    /// Cancellation token which is combined with connection timeout.
    /// Both can cancel operation through the token.
    /// </param>
    /// <returns>
    /// True - port closed successfully.
    /// False - otherwise.
    /// </returns>
    protected abstract Task<bool> CloseImpl(CancellationToken cancellationToken);

    /// <summary>
    /// Writes array buffer implementation to the port.
    /// </summary>
    /// <param name="array">
    /// Array buffer.
    /// </param>
    /// <param name="offset">
    /// Offset in to the buffer.
    /// </param>
    /// <param name="count">
    /// Count of data to read in to the array buffer.
    /// </param>
    /// <param name="cancellationToken">
    /// Cancellation token which is combined with timeout.
    /// Both can cancel operation through the token.
    /// </param>
    /// <returns>
    /// True - written successfully.
    /// False - not written successfully.
    /// </returns>
    protected abstract Task<bool> WriteImpl(byte[] array, int offset, int count, CancellationToken cancellationToken);

    /// <summary>
    /// Reads to array buffer implementation from the port.
    /// </summary>
    /// <param name="array">
    /// Array buffer.
    /// </param>
    /// <param name="offset">
    /// Offset in to the buffer.
    /// </param>
    /// <param name="count">
    /// Count of data to read in to the array buffer.
    /// </param>
    /// <param name="cancellationToken">
    /// Cancellation token which is combined with timeout.
    /// Both can cancel operation through the token.
    /// </param>
    /// <returns>
    /// On success returns bytes read.
    /// On failure returns -1.
    /// </returns>
    protected abstract Task<int> ReadImpl(byte[] array, int offset, int count, CancellationToken cancellationToken);

    /// <summary>
    /// Waits for device removal implementation.
    /// </summary>
    /// <param name="cancellationToken">
    /// Cancellation token which is combined with timeout.
    /// Both can cancel operation through the token.
    /// </param>
    /// <returns>
    /// True - remove event is fired.
    /// False - otherwise.
    /// </returns>
    protected abstract Task<bool> WaitForRemovalImpl(CancellationToken cancellationToken);

    /// <summary>
    /// Waits for device arrival implementation.
    /// </summary>
    /// <param name="cancellationToken">
    /// Cancellation token which is combined with timeout.
    /// Both can cancel operation through the token.
    /// </param>
    /// <returns>
    /// True - arrive event is fired.
    /// False - otherwise.
    /// </returns>
    protected abstract Task<bool> WaitForArrivalImpl(CancellationToken cancellationToken);

    #endregion Abstract methods
  }
}
