// Stand-in for an Android phone (a device, not rebuilt): plays one phone that the real adb reaches
// with `adb connect 127.0.0.1:PORT`, over adb's TCP transport (CNXN without AUTH, then
// OPEN/OKAY/WRTE/CLSE streams). It answers shell:, sync: and tcp: services from its own state,
// kept in a folder: build.prop (its properties), fs/ (its file system; fs/data/system/packages.list
// holds the installed packages).
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace AndroidPhone
{
    public static class Program
    {
        /// <summary>AndroidPhone PORT STATE_DIR [AGENT_PORT]: listens on 127.0.0.1:PORT until killed.</summary>
        public static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: AndroidPhone PORT STATE_DIR [AGENT_PORT]");
                return 2;
            }
            Phone phone = new Phone(args[1], args.Length > 2 ? int.Parse(args[2]) : 22011);
            TcpListener listener = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
            listener.Start();
            Console.WriteLine("listening on " + args[0]);
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                new Thread(() => new AdbConnection(client, phone).Run()) { IsBackground = true }.Start();
            }
        }
    }
}
