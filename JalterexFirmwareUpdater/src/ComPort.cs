/*
 * Talks to a device over a System.IO.Ports serial port, with the port's name as the port identity.
 * Opening runs on a worker task: it tries a rate chosen by device type and then falls back to
 * 115200. Reads and writes go through the port's BaseStream by Begin/End calls. A
 * TaskCompletionSource turns each call into a task that the stream callback or the cancellation
 * token settles. Arrival and removal are found by polling the system's list of port names. _port
 * and _stream are shared fields that TryOpen sets and Release clears.
 */
using System;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Jalterex.FirmwareUpdater {
    internal sealed class ComPort : Port {
        /// <summary>
        /// _stream is always the BaseStream of _port; both are set and cleared together.
        /// </summary>
        private SerialPort _port;
        private Stream     _stream;

        public ComPort(string name, DeviceType deviceType) : base(PortType.COM, name, deviceType) {
        }

        protected override Task<bool> OpenImpl(CancellationToken cancellationToken) {
            // An already open port with a stream is reused without reopening.
            if(_port?.IsOpen is true && _stream != null) {
                return Task.FromResult(true);
            }

            Release(ref _port, ref _stream);
            // The blocking open runs on a separate task, with this passed as state so no closure
            // is needed. The token only stops the task if it is cancelled before the task starts.
            return Task.Factory.StartNew(x => ((ComPort)x).DoOpenAsyncImpl(), this, cancellationToken);
        }

        private bool DoOpenAsyncImpl() {
            // FMB gets 921600, TSM gets 19200 and every other type gets 115200.
            int BaudRate() {
                switch(DeviceType) {
                    case DeviceType.FMB: return 921600;
                    case DeviceType.TSM: return 19200;
                    default:             return 115200;
                }
            }

            int baudRate = BaudRate();
            // The 115200 fallback is the second try only when the type's own rate differs. FMB
            // tries 921600 and then 115200, while an unknown type gets a single 115200 attempt.
            if(baudRate != 115200 &&
               TryOpen(baudRate, ref _port, ref _stream)) {
                return true;
            }

            return TryOpen(115200, ref _port, ref _stream);
        }

        /// <summary>
        /// Opens 8 data bits, no parity, one stop bit, with no handshake, DTR and RTS raised and
        /// 5-second timeouts. Through the ref parameters the fields are filled directly. Any
        /// exception is logged and releases them before returning false.
        /// </summary>
        private bool TryOpen(int baudRate, ref SerialPort port, ref Stream stream) {
            try {
                port = new SerialPort(Name, baudRate, Parity.None, 8, StopBits.One) {
                    Encoding     = Encoding.ASCII,
                    Handshake    = Handshake.None,
                    NewLine      = "\r",
                    DtrEnable    = true,
                    RtsEnable    = true,
                    WriteTimeout = 5000,
                    ReadTimeout  = 5000
                };

                port.Open();
                stream = port.BaseStream;

                return port.IsOpen;
            } catch(Exception ex) {
                Log.Error(ex, $"TryOpen({baudRate})");
                Release(ref port, ref stream);
                return false;
            }
        }

        protected override Task<bool> CloseImpl(CancellationToken cancellationToken) {
            Release(ref _port, ref _stream);
            return Task.FromResult(true);
        }

        private void OnWriteCompleted() {
            Log.Info("Written");
        }

        private void OnWriteError(Exception exception) {
            Log.Error(exception, "Write error: ");
        }

        private void OnWriteCancelled() {
            Log.Warn("Write Cancelled");
        }

        /// <summary>
        /// The stream is read into a local so that a concurrent Release nulling _stream does not
        /// affect this call. An exception from BeginWrite reaches the caller directly.
        /// </summary>
        protected override Task<bool> WriteImpl(byte[] array, int offset, int count, CancellationToken cancellationToken) {
            Stream stream = _stream;
            if(stream is null) {
                return Task.FromResult(false);
            }

            WriteState state = new WriteState(this, stream, cancellationToken);
            stream.BeginWrite(array, offset, count, WriteState.Callback, state);

            return state.Task;
        }

        private void OnReadError(Exception exception) {
            Log.Error(exception, "Read error: ");
        }

        private void OnReadCancelled() {
            Log.Warn("Read cancelled");
        }

        /// <summary>
        /// Returns -1 when closed, on error or on cancellation, and otherwise the EndRead count,
        /// where 0 means the stream has ended.
        /// </summary>
        protected override Task<int> ReadImpl(byte[] array, int offset, int count, CancellationToken cancellationToken) {
            Stream stream = _stream;
            if(stream is null) {
                return Task.FromResult(-1);
            }

            ReadState state = new ReadState(this, stream, cancellationToken);
            stream.BeginRead(array, offset, count, ReadState.Callback, state);

            return state.Task;
        }

        /// <summary>
        /// The port is released first so that it is no longer held open while the device
        /// disappears. The name list is polled every 10 ms and compared without regard to case. A
        /// cancelled delay is swallowed, and the loop test then returns false.
        /// </summary>
        protected override async Task<bool> WaitForRemovalImpl(CancellationToken cancellationToken) {
            Release(ref _port, ref _stream);

            while(!cancellationToken.IsCancellationRequested) {
                if(!SerialPort.GetPortNames().ToList().Exists(portName => string.Equals(portName, Name, StringComparison.OrdinalIgnoreCase))) {
                    return true;
                }

                try {
                    await Task.Delay(10, cancellationToken).ConfigureAwait(false);
                } catch(OperationCanceledException) {
                }
            }

            return false;
        }

        /// <summary>
        /// The one-second wait comes before each check, so even a port that is already present is
        /// reported only after about a second.
        /// </summary>
        protected override async Task<bool> WaitForArrivalImpl(CancellationToken cancellationToken) {
            Release(ref _port, ref _stream);

            while(!cancellationToken.IsCancellationRequested) {
                try {
                    await Task.Delay(1000, cancellationToken).ConfigureAwait(false);
                } catch(OperationCanceledException) {
                    continue;
                }

                foreach(string port in SerialPort.GetPortNames()) {
                    if(string.Equals(port, Name, StringComparison.OrdinalIgnoreCase)) {
                        return true;
                    }
                }
            }

            return false;
        }

        public override void Dispose() {
            Release(ref _port, ref _stream);
        }

        /// <summary>
        /// Same atomic swap as BtPort's teardown: the stream is taken and closed before the port
        /// that owns it.
        /// </summary>
        private void Release(ref SerialPort port, ref Stream stream) {
            Release(Interlocked.Exchange(ref stream, null));
            Release(Interlocked.Exchange(ref port, null));
        }

        private void Release(SerialPort port) {
            if(port is not null) {
                try {
                    port.Close();
                } catch(Exception ex) {
                    Log.Warn(ex, "Release - Port.Close()");
                }

                try {
                    port.Dispose();
                } catch(Exception ex) {
                    Log.Warn(ex, "Release - Port.Dispose()");
                }
            }
        }

        private void Release(Stream stream) {
            if(stream is not null) {
                try {
                    stream.Close();
                } catch(Exception ex) {
                    Log.Warn(ex, "Release - Stream.Close()");
                }

                try {
                    stream.Dispose();
                } catch(Exception ex) {
                    Log.Warn(ex, "Release - Stream.Dispose()");
                }
            }
        }

        /// <summary>
        /// Tracks one BeginWrite. The first of the stream callback or the token sets the result,
        /// and the later one is a no-op through TrySetResult.
        /// </summary>
        private sealed class WriteState {
            public static readonly AsyncCallback Callback = x => ((WriteState)x.AsyncState).OnCompleted(x);

            private readonly ComPort         _port;
            private readonly Stream          _stream;
            private readonly TaskCompletionSource<bool> _completion = new TaskCompletionSource<bool>();

            private CancellationTokenRegistration _registration;

            public WriteState(ComPort port, Stream stream, CancellationToken cancellationToken) {
                _port = port;
                _stream = stream;

                // An already cancelled token runs OnCancelled inside Register, before BeginWrite
                // starts.
                if(cancellationToken.CanBeCanceled) {
                    _registration = cancellationToken.Register(x => ((WriteState)x).OnCancelled(), this, false);
                }
            }

            public Task<bool> Task => _completion.Task;

            private void OnCancelled() {
                Release();
                _port.OnWriteCancelled();
                _completion.TrySetResult(false);
            }

            private void OnCompleted(IAsyncResult result) {
                Release();

                try {
                    _stream.EndWrite(result);
                    _port.OnWriteCompleted();
                    _completion.TrySetResult(true);
                } catch(Exception ex) {
                    _port.OnWriteError(ex);
                    _completion.TrySetResult(false);
                }
            }

            private void Release() {
                _registration.Dispose();
            }
        }

        /// <summary>
        /// Read counterpart of WriteState; cancellation completes the task with -1 but leaves the
        /// stream read pending.
        /// </summary>
        private sealed class ReadState {
            public static readonly AsyncCallback Callback = x => ((ReadState)x.AsyncState).OnCompleted(x);

            private readonly ComPort _port;
            private readonly Stream  _stream;
            private readonly TaskCompletionSource<int> _completion = new TaskCompletionSource<int>();

            private CancellationTokenRegistration _registration;

            public ReadState(ComPort port, Stream stream, CancellationToken cancellationToken) {
                _port = port;
                _stream = stream;

                if(cancellationToken.CanBeCanceled) {
                    _registration = cancellationToken.Register(x => ((ReadState)x).OnCancelled(), this, false);
                }
            }

            public Task<int> Task => _completion.Task;

            private void OnCancelled() {
                Release();
                _port.OnReadCancelled();
                _completion.TrySetResult(-1);
            }

            private void OnCompleted(IAsyncResult result) {
                Release();

                try {
                    var read = _stream.EndRead(result);
                    _completion.TrySetResult(read);
                } catch(Exception ex) {
                    _port.OnReadError(ex);
                    _completion.TrySetResult(-1);
                }
            }

            private void Release() {
                _registration.Dispose();
            }
        }
    }
}
