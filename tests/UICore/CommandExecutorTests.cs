/*
 * Checks the shared CommandExecutor over a Bluetooth port that leads to a DeviceServer listening
 * on TCP. Every test but one starts a Connection. It makes a temp folder holding a "device" root
 * that the server keeps its files in and a "local" folder, gives the server IO values 1=1 and
 * 66=-12750, and maps a fixed address to the server's port. It then opens the port and sets it as
 * CurrentDevice.Port, which the executor sends through. Each call returns a result whose Error is
 * null on success. Disposal clears the port, closes it, stops the server and deletes the temp
 * folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DeviceStandIn;
using Jalterex.FirmwareUpdater;
using Tests.Support;
using UI.Core;
using UI.Core.Communication;
using UI.Core.Device;
using Xunit;

namespace Tests.UICore
{
    /// <summary>
    /// The shared CommandExecutor, as the program takes it from ResourceLocator, over the
    /// connected device's Bluetooth port (CurrentDevice.Port) against the device stand-in on TCP
    /// (jobs 22, 23). Tests of one class run one at a time, so they share CurrentDevice.
    /// </summary>
    public class CommandExecutorTests
    {
        /// <summary>
        /// Every test maps this same address again. Each StartAsync appends a new entry, and the
        /// stub takes the last entry for an address, so the current test's server is the one
        /// reached.
        /// </summary>
        private const string Address = "00:80:E1:00:00:22";

        [Fact]
        public async Task File_is_uploaded_described_downloaded_and_deleted()
        {
            await using var device = await Connection.StartAsync();
            // Longer than one 1024-byte read, so the reply is matched across several reads.
            var bytes = Enumerable.Range(0, 3000).Select(i => (byte)(i * 7)).ToArray();
            var upload = Path.Combine(device.Local, "up.bin");
            var download = Path.Combine(device.Local, "down.bin");
            // The payload is byte (i*7) for i from 0 to 2999, so it wraps: i=37 gives 259, which
            // becomes 3. The contents are not one repeated value, so a shifted or cut transfer
            // shows in the comparison.
            File.WriteAllBytes(upload, bytes);
            var ct = CancellationToken.None;

            // The upload must leave exactly one file anywhere under the server root, and it must
            // hold the same bytes.
            Assert.Null((await device.Executor.UploadFileToDevice(upload, "test.bin", ct)).Error);
            Assert.Equal(bytes, File.ReadAllBytes(Assert.Single(device.Files())));

            var info = await device.Executor.RequestFileInfo("test.bin", ct);
            // FileSize equals the upload's length. TimeStamp is in Unix seconds and must lie
            // between two minutes before now and five seconds after.
            Assert.Equal(bytes.Length, info.Value.FileSize);
            Assert.InRange(info.Value.TimeStamp, DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 120, DateTimeOffset.UtcNow.ToUnixTimeSeconds() + 5);

            Assert.Null((await device.Executor.DownloadFileFromDevice(download, "test.bin", ct)).Error);
            Assert.Equal(bytes, File.ReadAllBytes(download));

            // After the delete, the root is empty. A fileinfo for the missing file then succeeds
            // with an empty Value, whereas a download of a missing file fails.
            Assert.Null((await device.Executor.DeleteFilesFromDevice(new[] { "test.bin" }, ct)).Error);
            Assert.Empty(device.Files());
            Assert.True((await device.Executor.RequestFileInfo("test.bin", ct)).Value.IsEmpty);
        }

        [Fact]
        public async Task Io_value_is_read_from_the_device()
        {
            await using var device = await Connection.StartAsync();

            // 66 is one of the IO values set in the Connection constructor, and the negative
            // -12750 must come back unchanged as a long.
            var result = await device.Executor.RequestIoValue(66, CancellationToken.None);

            Assert.Equal(-12750L, result.Value);
        }

        [Fact]
        public async Task Device_error_becomes_a_failure_with_its_reason()
        {
            await using var device = await Connection.StartAsync();
            var target = Path.Combine(device.Local, "missing.bin");

            var download = await device.Executor.DownloadFileFromDevice(target, "missing.bin", CancellationToken.None);
            var io = await device.Executor.RequestIoValue(999, CancellationToken.None);

            // The device's own reasons, passed on as they are.
            Assert.Equal("no such file", download.Error);
            // An IO number that the server was not given gives a failure. The failed download must
            // not leave a local file behind.
            Assert.Equal("unknown io 999", io.Error);
            Assert.False(File.Exists(target));
        }

        [Fact]
        public async Task No_device_connected_gives_a_failure_and_sends_nothing()
        {
            // No Connection is started here. With the port cleared, the executor fails before
            // sending anything, and its error names the command.
            ResourceLocator.GetInstance<CurrentDevice>().Port = null;

            var result = await ResourceLocator.GetInstance<CommandExecutor>().RequestFileInfo("test.bin", CancellationToken.None);

            Assert.Equal("No device is connected, 'fileinfo' was not sent", result.Error);
        }

        [Fact]
        public async Task Silent_device_gives_a_failure_when_the_wait_ends()
        {
            await using var device = await Connection.StartAsync(silent: true);
            // The token cancels after 500 ms. Since the silent server never replies, the call must
            // return a failure mentioning "No reply" rather than throw.
            using var cts = new CancellationTokenSource(500);

            var result = await device.Executor.RequestIoValue(1, cts.Token);

            Assert.True(result.IsFailure);
            Assert.Contains("No reply", result.Error);
        }

        private sealed class Connection : IAsyncDisposable
        {
            private readonly string _root;
            private readonly DeviceServer _server;
            private IPort _port;

            private Connection(bool silent)
            {
                // Both folders sit under one temp folder, so DisposeAsync can delete them
                // together.
                var folder = Directory.CreateTempSubdirectory("cmdexec").FullName;
                _root = Directory.CreateDirectory(Path.Combine(folder, "device")).FullName;
                Local = Directory.CreateDirectory(Path.Combine(folder, "local")).FullName;
                _server = new DeviceServer(_root, new Dictionary<int, long> { [1] = 1, [66] = -12750 }, silent);
            }

            public string Local { get; }

            public CommandExecutor Executor { get; private set; }

            public string[] Files() => Directory.GetFiles(_root, "*", SearchOption.AllDirectories);

            public static async Task<Connection> StartAsync(bool silent = false)
            {
                var device = new Connection(silent);
                var tcpPort = device._server.ListenTcp();

                StandIn.MapBluetooth(Address, tcpPort);

                device._port = PortFactory.Default.Create(Address);
                // The port must open within 5000 ms before it becomes CurrentDevice.Port. The
                // executor is fetched afterwards, and it is the same shared instance the program
                // uses.
                Assert.True(await device._port.OpenAsync(5000));
                ResourceLocator.GetInstance<CurrentDevice>().Port = device._port;
                device.Executor = ResourceLocator.GetInstance<CommandExecutor>();
                return device;
            }

            public async ValueTask DisposeAsync()
            {
                // The port is cleared first, so the shared executor no longer reaches it. Then the
                // port is closed within 1000 ms and disposed, the server stops, and the parent of
                // _root, which is the temp folder, is deleted with both subfolders.
                ResourceLocator.GetInstance<CurrentDevice>().Port = null;
                await _port.CloseAsync(1000);
                (_port as IDisposable)?.Dispose();
                _server.Dispose();
                Directory.Delete(Path.GetDirectoryName(_root), true);
            }
        }
    }
}
