using System;
using System.Net;
using System.Net.Sockets;

namespace Tests.Support
{
    /// <summary>
    /// Points Bluetooth addresses at device stand-ins on this machine through the BLUETOOTH_STANDIN setting.
    /// </summary>
    public static class StandIn
    {
        private static readonly object Lock = new object();

        public static void MapBluetooth(string address, int port)
        {
            lock (Lock)
            {
                string setting = Environment.GetEnvironmentVariable("BLUETOOTH_STANDIN");
                Environment.SetEnvironmentVariable("BLUETOOTH_STANDIN", $"{setting};{address}=127.0.0.1:{port}");
            }
        }

        /// <summary>
        /// A loopback port that nothing listens on.
        /// </summary>
        public static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }
    }
}
