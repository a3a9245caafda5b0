// Stand-in for the tracker: serves its command lines on one stream, a pseudo-terminal or a TCP port on
// 127.0.0.1. The device's file system is a folder; its IO values are a table.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UI.Core.Communication;

namespace DeviceStandIn
{
    public sealed class DeviceServer : IDisposable
    {
        private readonly string _root;
        private readonly IDictionary<int, long> _io;
        private readonly bool _silent;
        private readonly List<IDisposable> _resources = new List<IDisposable>();
        private TcpListener _listener;
        private string _link;
        private volatile bool _disposed;

        /// <param name="root">Folder that is the device's file system.</param>
        /// <param name="io">IO values by IO id.</param>
        /// <param name="silent">A device that never answers.</param>
        public DeviceServer(string root, IDictionary<int, long> io, bool silent = false)
        {
            _root = root ?? Directory.GetCurrentDirectory();
            _io = io ?? new Dictionary<int, long>();
            _silent = silent;
        }

        /// <summary>
        /// Listens on 127.0.0.1 and serves each connection; returns the port bound.
        /// </summary>
        public int ListenTcp(int port = 0)
        {
            _listener = new TcpListener(IPAddress.Loopback, port);
            _listener.Start();
            Start(() =>
            {
                while (!_disposed)
                {
                    Socket client = _listener.AcceptSocket();
                    lock (_resources)
                        _resources.Add(client);
                    Start(() => Serve(new NetworkStream(client, true)));
                }
            });
            return ((IPEndPoint)_listener.LocalEndpoint).Port;
        }

        /// <summary>
        /// Opens a pseudo-terminal and points the symlink <paramref name="linkPath"/> at its slave.
        /// </summary>
        public void ListenPty(string linkPath)
        {
            Pty pty = Pty.Open();
            lock (_resources)
                _resources.Add(pty);
            if (File.Exists(linkPath) || new FileInfo(linkPath).LinkTarget != null)
                File.Delete(linkPath);
            File.CreateSymbolicLink(linkPath, pty.SlaveName);
            _link = linkPath;
            Start(() => Serve(pty.Master));
        }

        private static void Start(Action action)
        {
            new Thread(() =>
            {
                try
                {
                    action();
                }
                catch (Exception ex) when (ex is IOException || ex is SocketException || ex is ObjectDisposedException || ex is InvalidOperationException)
                {
                    // The stream or the listener was closed.
                }
            }) { IsBackground = true }.Start();
        }

        private void Serve(Stream stream)
        {
            using (stream)
            {
                var line = new StringBuilder();
                var buffer = new byte[4096];
                int read;
                while (!_disposed && (read = stream.Read(buffer, 0, buffer.Length)) > 0)
                {
                    foreach (char c in Encoding.ASCII.GetString(buffer, 0, read))
                    {
                        if (c != '\r' && c != '\n')
                        {
                            line.Append(c);
                            continue;
                        }

                        string command = line.ToString().Trim();
                        line.Clear();
                        if (command.Length == 0 || _silent)
                            continue;

                        byte[] reply = Encoding.ASCII.GetBytes(Execute(command));
                        stream.Write(reply, 0, reply.Length);
                        stream.Flush();
                    }
                }
            }
        }

        /// <summary>
        /// Runs one command line and returns the reply.
        /// </summary>
        public string Execute(string command)
        {
            string[] args = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            try
            {
                switch (args[0])
                {
                    case "@asset_transp":
                        return "ASSET TRANSPARENT MODE\r";
                    case "image" when args.Length == 2 && args[1] == "ymodem":
                        // The YModem receiver asks for the first block.
                        return "C";
                    case "fileinfo" when args.Length == 2:
                    {
                        var file = new FileInfo(PathOf(args[1]));
                        return file.Exists
                            ? $"FILEINFO {new DateTimeOffset(file.LastWriteTimeUtc).ToUnixTimeSeconds()} {file.Length}\r"
                            : "FILEINFO 0 0\r";
                    }
                    case "filedel" when args.Length == 2:
                        if (!File.Exists(PathOf(args[1])))
                            return "ERROR no such file\r";
                        File.Delete(PathOf(args[1]));
                        return "OK\r";
                    case "fileput" when args.Length == 3 || args.Length == 4:
                    {
                        // An empty file has no data field.
                        byte[] bytes = Convert.FromBase64String(args.Length == 4 ? args[3] : string.Empty);
                        if (Crc16.ComputeChecksum(bytes).ToString(CultureInfo.InvariantCulture) != args[2])
                            return "ERROR crc mismatch\r";
                        string path = PathOf(args[1]);
                        Directory.CreateDirectory(Path.GetDirectoryName(path));
                        File.WriteAllBytes(path, bytes);
                        return "OK\r";
                    }
                    case "fileget" when args.Length == 2:
                    {
                        if (!File.Exists(PathOf(args[1])))
                            return "ERROR no such file\r";
                        byte[] bytes = File.ReadAllBytes(PathOf(args[1]));
                        return $"FILE {Crc16.ComputeChecksum(bytes)} {Convert.ToBase64String(bytes)}\r";
                    }
                    case "io" when args.Length == 2:
                        return int.TryParse(args[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out int id) && _io.TryGetValue(id, out long value)
                            ? $"IO {id} {value}\r"
                            : $"ERROR unknown io {args[1]}\r";
                    default:
                        return $"ERROR unknown command {args[0]}\r";
                }
            }
            catch (Exception ex) when (ex is IOException || ex is FormatException || ex is UnauthorizedAccessException)
            {
                return $"ERROR {ex.Message.Replace('\r', ' ').Replace('\n', ' ')}\r";
            }
        }

        private string PathOf(string devicePath)
        {
            return Path.Combine(_root, devicePath.TrimStart('/'));
        }

        public void Dispose()
        {
            _disposed = true;
            if (_link != null)
                File.Delete(_link);
            _listener?.Stop();
            lock (_resources)
            {
                foreach (IDisposable resource in _resources)
                    resource.Dispose();
                _resources.Clear();
            }
        }
    }
}
