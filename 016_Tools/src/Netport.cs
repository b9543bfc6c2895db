using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using System.Text;

namespace Tools
{
    /// <summary>Free local ports and who listens on one.</summary>
    public static class Netport
    {
        public enum MyProtocolType
        {
            TCP,
            UDP
        }

        private const int DYNAMIC_PORT_MIN = 49152;
        private const int DYNAMIC_PORT_MAX = 65535;

        public static bool isTcpPortAvailable(int port)
        {
            IPGlobalProperties properties = IPGlobalProperties.GetIPGlobalProperties();
            return !properties.GetActiveTcpListeners().Any(p => p.Port == port)
                && !properties.GetActiveTcpConnections().Any(c => c.LocalEndPoint.Port == port);
        }

        /// <summary>The first free TCP port from min to max, both included; -1 when all are taken.</summary>
        public static int GetFreePortBetween(int min, int max)
        {
            for (int port = min; port <= max; port++)
            {
                if (isTcpPortAvailable(port))
                {
                    return port;
                }
            }
            return -1;
        }

        public static int GetFreePortFrom(int start)
        {
            return GetFreePortBetween(start, DYNAMIC_PORT_MAX);
        }

        public static int GetFreePortInsideDynamicPort()
        {
            return GetFreePortBetween(DYNAMIC_PORT_MIN, DYNAMIC_PORT_MAX);
        }

        /// <summary>
        /// The id of the process listening on the port, read from /proc (the socket's inode in
        /// /proc/net, then the process holding it); -1 when none is found.
        /// </summary>
        public static int getProcessIdListeningOnPort(MyProtocolType type, int port)
        {
            string table = type == MyProtocolType.TCP ? "tcp" : "udp";
            string inode = null;
            foreach (string file in new[] { "/proc/net/" + table, "/proc/net/" + table + "6" })
            {
                if (!File.Exists(file))
                {
                    continue;
                }
                foreach (string line in File.ReadAllLines(file).Skip(1))
                {
                    string[] fields = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                    string localPort = fields[1].Substring(fields[1].LastIndexOf(':') + 1);
                    bool listening = type == MyProtocolType.UDP || fields[3] == "0A";
                    if (listening && int.Parse(localPort, NumberStyles.HexNumber) == port)
                    {
                        inode = fields[9];
                    }
                }
            }
            if (inode == null)
            {
                return -1;
            }
            foreach (string dir in Directory.GetDirectories("/proc"))
            {
                int pid;
                if (!int.TryParse(Path.GetFileName(dir), out pid))
                {
                    continue;
                }
                try
                {
                    foreach (string fd in Directory.GetFiles(Path.Combine(dir, "fd")))
                    {
                        if (ReadLink(fd) == "socket:[" + inode + "]")
                        {
                            return pid;
                        }
                    }
                }
                catch (Exception)
                {
                    // a process that ended or that we may not read
                }
            }
            return -1;
        }

        [DllImport("libc", EntryPoint = "readlink", SetLastError = true)]
        private static extern int readlink(string path, byte[] buffer, int size);

        private static string ReadLink(string path)
        {
            byte[] buffer = new byte[256];
            int length = readlink(path, buffer, buffer.Length);
            return length < 0 ? null : Encoding.UTF8.GetString(buffer, 0, length);
        }
    }
}
