/*
 * Connects to one Bluetooth device through the serial port service and exposes that link through
 * the Port base class's open, close, read, write and wait overrides, with the device address given
 * as the port name. The client and its socket are shared fields that TryOpen sets and Release
 * clears, so opening, closing, disposing and failed connects all use the same teardown. Reads and
 * writes start Begin* socket calls and return a TaskCompletionSource task that the socket
 * callback, a cancellation, or an immediate failure settles. Arrival and removal are detected by
 * repeated device discovery scans that look for the address.
 */
using System;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using InTheHand.Net;
using InTheHand.Net.Bluetooth;
using InTheHand.Net.Sockets;

namespace Jalterex.FirmwareUpdater {
    internal sealed class BtPort : Port {
        /// <summary>
        /// Built once from the parsed address and the serial port service; every connect and every
        /// discovery scan uses it.
        /// </summary>
        private readonly BluetoothEndPoint _endpoint;

        /// <summary>
        /// Set together by TryOpen and cleared together by Release, which is why the readiness
        /// checks test both the client's Connected flag and a non-null socket.
        /// </summary>
        private BluetoothClient _client;
        private Socket          _socket;

        /// <summary>
        /// A name that does not parse as a Bluetooth address throws here, so every BtPort holds a
        /// usable endpoint.
        /// </summary>
        public BtPort(string name, DeviceType deviceType) : base(PortType.BlueTooth, name, deviceType) {
            if(!BluetoothAddress.TryParse(name, out BluetoothAddress address)) {
                throw new ArgumentException($"{name} is not a bluetooth address.");
            }

            _endpoint = new BluetoothEndPoint(address, BluetoothService.SerialPort);
        }

        protected override async Task<bool> OpenImpl(CancellationToken cancellationToken) {
            // An earlier open that is still connected is reused as is and no new connect is made.
            if(_client?.Connected is true && _socket != null) {
                return true;
            }

            // Clears leftovers such as a client whose link has dropped, so each attempt starts
            // from a fresh BluetoothClient.
            Release(ref _client, ref _socket);

            const int maximumAttempts = 5;
            // Up to five attempts with a one-second pause after each failure, so five failures
            // spend about five seconds waiting on top of the connect times. A token cancelled
            // between attempts ends the loop with false. If it is cancelled during the pause, the
            // exception from Task.Delay goes to the caller.
            for(int attempt = 1; attempt <= maximumAttempts && !cancellationToken.IsCancellationRequested; ++attempt) {
                if(TryOpen()) {
                    return true;
                }

                await Task.Delay(1000, cancellationToken).ConfigureAwait(false);
            }

            return false;
        }

        /// <summary>
        /// Always reports true; Release logs close and dispose errors instead of throwing them.
        /// </summary>
        protected override Task<bool> CloseImpl(CancellationToken cancellationToken) {
            Release(ref _client, ref _socket);
            return Task.FromResult(true);
        }

        private void OnWriteCancelled() {
            Log.Warn("Write cancelled");
        }

        private void OnWriteError(Exception exception) {
            Log.Warn(exception, "Write error: {0}");
        }

        /// <summary>
        /// Returns false at once, with no callback and no log, when there is no live connection. On
        /// success the result is true once EndSend returns.
        /// </summary>
        protected override Task<bool> WriteImpl(byte[] array, int offset, int count, CancellationToken cancellationToken) {
            if(_client?.Connected is not true || _socket is null) {
                return Task.FromResult(false);
            }

            WriteState state = new WriteState(this, _socket, cancellationToken);
            // The returned task completes from the socket callback or from cancellation, whichever
            // comes first, or at once with false when BeginSend throws; TrySetResult makes the
            // later of the two a no-op.
            try {
                _socket.BeginSend(array, offset, count, SocketFlags.None, WriteState.Callback, state);
            } catch(Exception ex) {
                state.OnFailed(ex);
            }

            return state.Task;
        }

        private void OnReadCancelled() {
            Log.Error("Read cancelled");
        }

        private void OnReadError(Exception exception) {
            Log.Error(exception, "Read error: ");
        }

        /// <summary>
        /// The result is the byte count from EndReceive, or -1 for no connection, a socket error or
        /// cancellation. A count of 0 is passed through unchanged.
        /// </summary>
        protected override Task<int> ReadImpl(byte[] array, int offset, int count, CancellationToken cancellationToken) {
            if(_client?.Connected is not true || _socket is null) {
                return Task.FromResult(-1);
            }

            ReadState state = new ReadState(this, _socket, cancellationToken);
            try {
                _socket.BeginReceive(array, offset, count, SocketFlags.None, ReadState.Callback, state);
            } catch(Exception ex) {
                state.OnFailed(ex);
            }

            return state.Task;
        }

        /// <summary>
        /// Each pass runs one full discovery scan with no pause between scans. Only a scan that
        /// finishes without listing the address returns true. Found or Cancelled scans loop again,
        /// and the token ending the loop gives false.
        /// </summary>
        protected override async Task<bool> WaitForRemovalImpl(CancellationToken cancellationToken) {
            BluetoothAddress address = _endpoint.Address;

            while(!cancellationToken.IsCancellationRequested) {
                if(await new DiscoverDeviceState(address, cancellationToken)
                    .BeginAsync()
                    .ConfigureAwait(false) == DiscoverDeviceResult.NotFound) {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// The mirror of WaitForRemovalImpl: returns true as soon as a scan lists the address.
        /// </summary>
        protected override async Task<bool> WaitForArrivalImpl(CancellationToken cancellationToken) {
            BluetoothAddress address = _endpoint.Address;

            while(!cancellationToken.IsCancellationRequested) {
                if(await new DiscoverDeviceState(address, cancellationToken)
                    .BeginAsync()
                    .ConfigureAwait(false) == DiscoverDeviceResult.Found) {
                    return true;
                }
            }

            return false;
        }

        public override void Dispose() {
            Release(ref _client, ref _socket);
        }

        /// <summary>
        /// Interlocked.Exchange takes the current object and nulls the field in one step, so two
        /// overlapping releases cannot close the same object twice. The socket is released before
        /// the client that owns it.
        /// </summary>
        private void Release(ref BluetoothClient client, ref Socket socket) {
            Release(Interlocked.Exchange(ref socket, null));
            Release(Interlocked.Exchange(ref client, null));
        }

        /// <summary>
        /// Close and Dispose are tried separately so that a failing Close still lets Dispose run.
        /// Both errors are only logged.
        /// </summary>
        private void Release(BluetoothClient client) {
            if(client is not null) {
                try {
                    client.Close();
                } catch(Exception ex) {
                    Log.Error(ex, "Release - Client.Close()");
                }

                try {
                    client.Dispose();
                } catch(Exception ex) {
                    Log.Error(ex, "Release - Client.Dispose()");
                }
            }
        }

        private void Release(Socket socket) {
            if(socket is not null) {
                try {
                    // The zero timeout gives queued outgoing data no time to be sent before the
                    // socket closes.
                    socket.Close(0);
                } catch(Exception ex) {
                    Log.Warn(ex, "Release - Stream.Close()");
                }

                try {
                    socket.Dispose();
                } catch(Exception ex) {
                    Log.Warn(ex, "Release - Stream.Dispose()");
                }
            }
        }

        /// <summary>
        /// Connect blocks the calling thread until it succeeds or throws. On any exception the
        /// partly built client is released and false sends OpenImpl on to its next attempt.
        /// </summary>
        private bool TryOpen() {
            try {
                _client = new BluetoothClient();
                _client.Connect(_endpoint);
                _socket = _client.Client;
                return true;
            } catch(Exception ex) {
                Log.Error(ex, "TryOpen()");
                Release(ref _client, ref _socket);
                return false;
            }
        }

        /// <summary>
        /// Holds what one send needs: the socket, the completion source and the cancellation
        /// registration. Each completion path first disposes the registration so the token callback
        /// cannot run after the result is known.
        /// </summary>
        private sealed class WriteState {
            /// <summary>
            /// A static callback gets its state back from AsyncState, so each write needs no extra
            /// delegate.
            /// </summary>
            public static readonly AsyncCallback Callback = x => ((WriteState)x.AsyncState).OnCompleted(x);

            private readonly BtPort          _port;
            private readonly Socket          _socket;
            private readonly TaskCompletionSource<bool> _completion = new TaskCompletionSource<bool>();

            /// <summary>
            /// Left at its default when the token cannot be cancelled; disposing a default
            /// registration does nothing.
            /// </summary>
            private CancellationTokenRegistration _registration;

            public WriteState(BtPort port, Socket socket, CancellationToken cancellationToken) {
                _port = port;
                _socket = socket;

                // If the token is already cancelled, Register runs OnCancelled right here. The
                // task then completes with false before BeginSend starts, and the send's later
                // outcome is ignored.
                if(cancellationToken.CanBeCanceled) {
                    _registration = cancellationToken.Register(x => ((WriteState)x).OnCancelled(), this, false);
                }
            }

            public Task<bool> Task => _completion.Task;

            /// <summary>
            /// EndSend rethrows any error from the send, which is logged and turned into false.
            /// </summary>
            private void OnCompleted(IAsyncResult result) {
                Release();

                try {
                    _socket.EndSend(result);
                    _completion.TrySetResult(true);
                } catch(Exception ex) {
                    _port.OnWriteError(ex);
                    _completion.TrySetResult(false);
                }
            }

            public void OnFailed(Exception exception) {
                Release();
                _port.OnWriteError(exception);
                _completion.TrySetResult(false);
            }

            /// <summary>
            /// Only the task is completed and the socket operation keeps running. Its callback then
            /// finds the result already set.
            /// </summary>
            private void OnCancelled() {
                Release();
                _port.OnWriteCancelled();
                _completion.TrySetResult(false);
            }

            private void Release() {
                _registration.Dispose();
            }
        }

        /// <summary>
        /// Same pattern as WriteState for receives, with -1 standing for error or cancellation.
        /// </summary>
        private sealed class ReadState {
            public static readonly AsyncCallback Callback = x => ((ReadState)x.AsyncState).OnCompleted(x);

            private readonly BtPort        _port;
            private readonly Socket        _socket;
            private readonly TaskCompletionSource<int> _completion = new TaskCompletionSource<int>();

            private CancellationTokenRegistration _registration;

            public ReadState(BtPort port, Socket socket, CancellationToken cancellationToken) {
                _port = port;
                _socket = socket;

                if(cancellationToken.CanBeCanceled) {
                    _registration = cancellationToken.Register(x => ((ReadState)x).OnCancelled(), this, false);
                }
            }

            public Task<int> Task => _completion.Task;

            public void OnFailed(Exception exception) {
                Release();
                _port.OnReadError(exception);
                _completion.TrySetResult(-1);
            }

            private void OnCancelled() {
                Release();
                _port.OnReadCancelled();
                _completion.TrySetResult(-1);
            }

            private void OnCompleted(IAsyncResult result) {
                Release();

                try {
                    var read = _socket.EndReceive(result);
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

        /// <summary>
        /// Result of one discovery scan as the wait loops see it. Only Found and NotFound end a
        /// wait.
        /// </summary>
        private enum DiscoverDeviceResult {
            Cancelled,
            Found,
            NotFound,
        }

        /// <summary>
        /// Runs one discovery scan and completes with Found as soon as a progress or completion
        /// event lists the address. Otherwise it completes with Cancelled or NotFound. The static
        /// handlers cast e.UserState back to this object, which BeginAsync passes as the scan's
        /// user state.
        /// </summary>
        private sealed class DiscoverDeviceState {
            private static readonly EventHandler<DiscoverDevicesEventArgs> Progress =
                (o, e) => ((DiscoverDeviceState)e.UserState).OnProgress(o, e);

            private static readonly EventHandler<DiscoverDevicesEventArgs> Complete =
                (o, e) => ((DiscoverDeviceState)e.UserState).OnComplete(o, e);

            private readonly BluetoothComponent _component;
            private readonly BluetoothAddress   _address;
            private readonly TaskCompletionSource<DiscoverDeviceResult> _completion = new TaskCompletionSource<DiscoverDeviceResult>();

            private CancellationTokenRegistration _registration;

            public DiscoverDeviceState(BluetoothAddress address, CancellationToken cancellationToken) {
                _address = address ?? throw new ArgumentNullException(nameof(address));

                if(cancellationToken.CanBeCanceled) {
                    _registration = cancellationToken.Register(x => ((DiscoverDeviceState)x).OnCancelled(), this);
                }

                _component = new BluetoothComponent();
                _component.DiscoverDevicesProgress += Progress;
                _component.DiscoverDevicesComplete += Complete;
            }

            public Task<DiscoverDeviceResult> BeginAsync() {
                // Starts the scan and returns without waiting. The task completes later from the
                // discovery events or from the token.
                _component.DiscoverDevicesAsync(255, true, false, false, true, this);
                return _completion.Task;
            }

            private void OnCancelled() {
                _completion.TrySetResult(DiscoverDeviceResult.Cancelled);
                _component.Dispose();
            }

            /// <summary>
            /// A progress batch that already contains the address ends the wait before the scan
            /// finishes, and disposes the component.
            /// </summary>
            private void OnProgress(object sender, DiscoverDevicesEventArgs e) {
                foreach(BluetoothDeviceInfo device in e.Devices) {
                    if(device.DeviceAddress == _address) {
                        _completion.TrySetResult(DiscoverDeviceResult.Found);
                        Release();
                        return;
                    }
                }

                if(e.Cancelled) {
                    _completion.TrySetResult(DiscoverDeviceResult.Cancelled);
                    Release();
                }
            }

            /// <summary>
            /// Checks run in the order Found, then Cancelled, then NotFound. A cancelled scan whose
            /// list still holds the address therefore reports Found.
            /// </summary>
            private void OnComplete(object sender, DiscoverDevicesEventArgs e) {
                foreach(BluetoothDeviceInfo device in e.Devices) {
                    if(device.DeviceAddress == _address) {
                        _completion.TrySetResult(DiscoverDeviceResult.Found);
                        Release();
                        return;
                    }
                }

                if(e.Cancelled) {
                    _completion.TrySetResult(DiscoverDeviceResult.Cancelled);
                    Release();
                    return;
                }

                _completion.TrySetResult(DiscoverDeviceResult.NotFound);
                Release();
            }

            /// <summary>
            /// Disposes the discovery component together with the token registration, so neither
            /// keeps this object reachable after the result is set.
            /// </summary>
            private void Release() {
                _component.Dispose();
                _registration.Dispose();
            }
        }
    }
}
