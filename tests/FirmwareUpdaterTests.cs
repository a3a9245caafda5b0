/*
 * Checks the firmware updater's console entry point, its ports and its device records against a
 * DeviceServer. The program tests swap Console.Out while Main runs, then check the exit code and
 * the printed text. The port tests reach the DeviceServer in one of two ways: over a Bluetooth
 * address that the BLUETOOTH_STANDIN setting maps to the server's loopback TCP listener, or over a
 * serial name that the server opens as a pseudo-terminal. The program class sits in the "Console"
 * collection, so xUnit never runs it alongside another test of that collection that swaps the
 * process-wide console writer.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using DeviceStandIn;
using Jalterex.FirmwareUpdater;
using Tests.Support;
using Xunit;

namespace Tests
{
    [Collection("Console")]
    public class FirmwareUpdaterProgramTests
    {
        /// <summary>
        /// Main's output is caught in a StringWriter and returned with its exit code. The finally
        /// restores the previous writer even when Main throws, so later tests print to the real
        /// console again.
        /// </summary>
        private static async Task<(int Code, string Output)> Run(params string[] args)
        {
            TextWriter console = Console.Out;
            var output = new StringWriter();
            Console.SetOut(output);
            try
            {
                int code = await Program.Main(args);
                return (code, output.ToString());
            }
            finally
            {
                Console.SetOut(console);
            }
        }

        [Fact]
        public async Task No_argument_lists_the_port_names()
        {
            // With no arguments Main prints one port name per line. After splitting on
            // Environment.NewLine with empty entries dropped, the lines must equal
            // PortFactory.Default.PortNames(), in the same order.
            var (code, output) = await Run();

            Assert.Equal(0, code);
            Assert.Equal(PortFactory.Default.PortNames(), output.Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries));
        }

        [Fact]
        public async Task Enters_boot_mode_over_a_serial_port()
        {
            // The DeviceServer opens a pseudo-terminal under the name COM71, so the updater can
            // open it like a serial port. Disposing the server at the end of the test removes that
            // name again.
            using var device = new DeviceServer(null, null);
            device.ListenPty("COM71");

            // The first argument names the port and the second names a device type. A device that
            // answers gives "Ok" and exit code 0.
            var (code, output) = await Run("COM71", "FMB");

            Assert.Equal("Ok", output.Trim());
            Assert.Equal(0, code);
        }

        [Fact]
        public async Task Enters_boot_mode_over_Bluetooth()
        {
            using var device = new DeviceServer(null, null);
            StandIn.MapBluetooth("00:80:E1:00:01:01", device.ListenTcp());

            var (code, output) = await Run("00:80:E1:00:01:01", "TSM");

            Assert.Equal("Ok", output.Trim());
            Assert.Equal(0, code);
        }

        [Fact]
        public async Task Port_that_cannot_open_gives_Error()
        {
            // A name in COM form that no device serves gives "Error" and exit code 1. That keeps
            // it apart from the 2 that argument errors give.
            var (code, output) = await Run("COM_NO_SUCH_PORT");

            Assert.Equal("Error", output.Trim());
            Assert.Equal(1, code);
        }

        /// <summary>
        /// No DeviceServer serves COM71 in this test, yet the expected code is 2, not the 1 of a
        /// port that cannot open. So the unknown type "XYZ" is rejected as an argument, just like a
        /// name that is no port name.
        /// </summary>
        [Theory]
        [InlineData("not-a-port")]
        [InlineData("COM71", "XYZ")]
        public async Task Bad_argument_exits_with_two(params string[] args)
        {
            var (code, _) = await Run(args);

            Assert.Equal(2, code);
        }
    }

    public class PortTests
    {
        /// <summary>
        /// The address is mapped to the server's listener, and the port is created from the address
        /// string alone. OpenAsync must succeed within 5000 ms. Callers own the returned port and
        /// dispose it themselves.
        /// </summary>
        private static async Task<IPort> OpenBluetooth(DeviceServer device, string address)
        {
            StandIn.MapBluetooth(address, device.ListenTcp());
            IPort port = PortFactory.Default.Create(address);
            Assert.True(await port.OpenAsync(5000));
            return port;
        }

        [Fact]
        public async Task Silent_device_gives_Timeout_after_the_retries()
        {
            // silent: true makes the server accept connections but never reply. ExecuteAsync is
            // called without OpenAsync first, and it must end with Result.Timeout rather than an
            // exception.
            using var device = new DeviceServer(null, null, silent: true);
            StandIn.MapBluetooth("00:80:E1:00:01:02", device.ListenTcp());
            using var port = (Port)PortFactory.Default.Create("00:80:E1:00:01:02");

            Assert.Equal(EnterBootModeOperation.Result.Timeout, await port.ExecuteAsync(new BlueNrgEnterBootModeOperation(1)));
        }

        [Fact]
        public async Task Second_call_while_one_runs_fails_at_once()
        {
            using var device = new DeviceServer(null, null, silent: true);
            IPort port = await OpenBluetooth(device, "00:80:E1:00:01:03");

            // While this read waits up to 1500 ms, every other call fails at once. The write
            // returns false, a second read returns -1 instead of waiting its 3000 ms, and close
            // returns false. The pending read itself ends with -1 once its time passes with no
            // data.
            Task<int> pending = port.ReadAsync(new byte[16], 1500);

            Assert.False(await port.WriteStringAsync("io 1\r"));
            Assert.Equal(-1, await port.ReadAsync(new byte[16], 3000));
            Assert.False(await port.CloseAsync());
            Assert.Equal(-1, await pending);
            ((IDisposable)port).Dispose();
        }

        [Fact]
        public async Task Reads_with_a_timeout_end_empty_when_no_data_comes()
        {
            using var device = new DeviceServer(null, null, silent: true);
            IPort port = await OpenBluetooth(device, "00:80:E1:00:01:04");

            // When the time runs out with nothing received, each read form has its own empty
            // result: -1 for a byte read, an empty string for a string read, and null for a regex
            // read.
            Assert.Equal(-1, await port.ReadAsync(new byte[16], 200));
            Assert.Equal(string.Empty, await port.ReadStringAsync(200));
            Assert.Null(await port.ReadRegexAsync(new Regex("OK"), 200));
            ((IDisposable)port).Dispose();
        }

        [Fact]
        public async Task Execute_sends_a_command_and_matches_the_reply()
        {
            using var device = new DeviceServer(null, null);
            IPort port = await OpenBluetooth(device, "00:80:E1:00:01:05");
            using var cancellation = TimeCancellation.FromMilliseconds(5000);

            // ExecuteAsync sends the command and reads until the regex matches, here giving "MODE"
            // in group 1. After CloseAsync succeeds, a read gives -1 instead of data.
            Match match = await port.ExecuteAsync("@asset_transp\r", new Regex("TRANSPARENT (\\w+)"), cancellation.Token);

            Assert.Equal("MODE", match.Groups[1].Value);
            Assert.True(await port.CloseAsync());
            Assert.Equal(-1, await port.ReadAsync(new byte[16], 200));
            ((IDisposable)port).Dispose();
        }

        [Fact]
        public async Task Waits_for_arrival_and_removal_over_Bluetooth()
        {
            // FreePort returns a loopback port that nothing is bound to, so the address is mapped
            // before any device listens. Arrival must still be pending after 500 ms and must
            // finish only once ListenTcp binds that port. Removal likewise finishes only after
            // Dispose stops the listener, which is why the server is not in a using.
            int tcp = StandIn.FreePort();
            StandIn.MapBluetooth("00:80:E1:00:01:06", tcp);
            IPort port = PortFactory.Default.Create("00:80:E1:00:01:06");
            var device = new DeviceServer(null, null);

            Task<bool> arrival = port.WaitForArrivalAsync(10000);
            await Task.Delay(500);
            Assert.False(arrival.IsCompleted);
            device.ListenTcp(tcp);
            Assert.True(await arrival);

            Task<bool> removal = port.WaitForRemovalAsync(10000);
            await Task.Delay(500);
            Assert.False(removal.IsCompleted);
            device.Dispose();
            Assert.True(await removal);
        }

        [Fact]
        public void Names_that_are_no_port_throw()
        {
            // Create throws ArgumentNullException for null, ArgumentException for a name that is
            // neither a COM name nor an address, and NotSupportedException for a PortType cast
            // from 7. COM names are matched case-insensitively.
            Assert.Throws<ArgumentNullException>(() => PortFactory.Default.Create(null));
            Assert.Throws<ArgumentException>(() => PortFactory.Default.Create("ttyS7"));
            Assert.Throws<NotSupportedException>(() => PortFactory.Default.Create((PortType)7, "COM7"));
            Assert.Equal(PortType.COM, PortFactory.Default.Create("COM7").Type);
            Assert.Equal(PortType.COM, PortFactory.Default.Create("com7").Type);
        }
    }

    public class DeviceTests
    {
        [Theory]
        [InlineData("1.2.3-beta", "1.2.3")]
        [InlineData("03.27.10.Rev.01", "3.27.10")]
        [InlineData("beta", "0.0")]
        public void Parses_the_leading_version_and_keeps_the_text(string text, string version)
        {
            // Version takes only the leading numeric part of the text. For example,
            // "03.27.10.Rev.01" gives 3.27.10, with leading zeros gone and parsing stopping at
            // "Rev", while "beta" gives 0.0. VersionText keeps the text unchanged.
            Device device = Device.Create(DeviceType.FMB, "350000000000001", text);

            Assert.Equal(Version.Parse(version), device.Version);
            Assert.Equal(text, device.VersionText);
        }

        [Fact]
        public void WithType_copies_only_on_change()
        {
            // WithType returns the same instance when the type is unchanged and a new record
            // otherwise. ToString joins type, identifier and version text with commas.
            Device device = Device.Create(DeviceType.Unknown, "350000000000001", "1.2");

            Assert.Same(device, device.WithType(DeviceType.Unknown));
            Assert.Equal("TSM,350000000000001,1.2", device.WithType(DeviceType.TSM).ToString());
        }
    }
}
