// Stand-in for the tracker, as a console program:
//   Device --pty COM7 | --tcp 7001  [--root <folder>] [--io 1=0,2=1] [--silent]
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Threading;

namespace DeviceStandIn
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            string pty = null, root = null;
            int tcp = -1;
            bool silent = false;
            var io = new Dictionary<int, long>();
            for (int i = 0; i < args.Length; ++i)
            {
                switch (args[i])
                {
                    case "--pty": pty = args[++i]; break;
                    case "--tcp": tcp = int.Parse(args[++i], CultureInfo.InvariantCulture); break;
                    case "--root": root = args[++i]; break;
                    case "--silent": silent = true; break;
                    case "--io":
                        foreach (string pair in args[++i].Split(',', StringSplitOptions.RemoveEmptyEntries))
                        {
                            string[] parts = pair.Split('=');
                            io[int.Parse(parts[0], CultureInfo.InvariantCulture)] = long.Parse(parts[1], CultureInfo.InvariantCulture);
                        }
                        break;
                    default:
                        Console.Error.WriteLine("usage: Device --pty <link> | --tcp <port> [--root <folder>] [--io 1=0,2=1] [--silent]");
                        return 2;
                }
            }

            using var device = new DeviceServer(root, io, silent);
            using var stop = new ManualResetEventSlim();
            // Ctrl+C or kill stops the device; leaving Main disposes it, which removes the symlink.
            using var interrupt = PosixSignalRegistration.Create(PosixSignal.SIGINT, x => { x.Cancel = true; stop.Set(); });
            using var terminate = PosixSignalRegistration.Create(PosixSignal.SIGTERM, x => { x.Cancel = true; stop.Set(); });
            if (pty != null)
            {
                device.ListenPty(pty);
                Console.WriteLine($"Device on {pty}");
            }
            if (tcp >= 0)
                Console.WriteLine($"Device on 127.0.0.1:{device.ListenTcp(tcp)}");

            stop.Wait();
            return 0;
        }
    }
}
