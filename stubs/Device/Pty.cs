// Stand-in for the tracker's serial line: a pseudo-terminal opened with openpty through P/Invoke.
using System;
using System.IO;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;

namespace DeviceStandIn
{
    internal sealed class Pty : IDisposable
    {
        private readonly int _slave;

        private Pty(int master, int slave, string slaveName)
        {
            _slave = slave;
            SlaveName = slaveName;
            Master = new FileStream(new SafeFileHandle((IntPtr)master, true), FileAccess.ReadWrite, 1);
        }

        /// <summary>
        /// The device's end.
        /// </summary>
        public FileStream Master { get; }

        /// <summary>
        /// The path of the program's end, e.g. /dev/pts/3.
        /// </summary>
        public string SlaveName { get; }

        public static Pty Open()
        {
            if (openpty(out int master, out int slave, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero) != 0)
                throw new IOException($"openpty failed ({Marshal.GetLastPInvokeError()})");

            // Raw mode, so that '\r' and binary data pass unchanged. The slave stays open here, so
            // the master does not fail while the program has its end closed.
            var termios = new byte[256];
            tcgetattr(slave, termios);
            cfmakeraw(termios);
            tcsetattr(slave, 0, termios);

            var name = new byte[256];
            ptsname_r(master, name, (IntPtr)name.Length);
            return new Pty(master, slave, System.Text.Encoding.ASCII.GetString(name).TrimEnd('\0'));
        }

        public void Dispose()
        {
            Master.Dispose();
            close(_slave);
        }

        [DllImport("libc", SetLastError = true)]
        private static extern int openpty(out int master, out int slave, IntPtr name, IntPtr termp, IntPtr winp);

        [DllImport("libc")]
        private static extern int ptsname_r(int fd, byte[] buffer, IntPtr length);

        [DllImport("libc")]
        private static extern int tcgetattr(int fd, byte[] termios);

        [DllImport("libc")]
        private static extern int tcsetattr(int fd, int actions, byte[] termios);

        [DllImport("libc")]
        private static extern void cfmakeraw(byte[] termios);

        [DllImport("libc")]
        private static extern int close(int fd);
    }
}
