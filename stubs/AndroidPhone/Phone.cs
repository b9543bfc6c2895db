// Stand-in for an Android phone: its state (properties, file system, installed packages) and the
// services it answers: shell: (a small shell), sync: (push and pull) and tcp: (its agent app and
// its HTTP file server).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace AndroidPhone
{
    public class Phone
    {
        private const string PACKAGES_LIST = "/data/system/packages.list";

        private readonly string root;
        private readonly int agentPort;
        private readonly Dictionary<string, string> props = new Dictionary<string, string>();
        private readonly List<KeyValuePair<string, AdbStream>> receivers = new List<KeyValuePair<string, AdbStream>>();
        private readonly object packagesLock = new object();

        public Phone(string stateDir, int agentPort)
        {
            this.root = Path.GetFullPath(Path.Combine(stateDir, "fs"));
            this.agentPort = agentPort;
            foreach (string line in File.ReadAllLines(Path.Combine(stateDir, "build.prop")))
            {
                int eq = line.IndexOf('=');
                if (eq > 0 && !line.StartsWith("#"))
                {
                    props[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
                }
            }
            Directory.CreateDirectory(root);
        }

        public string Banner()
        {
            return "device::ro.product.name=" + Prop("ro.product.name") + ";ro.product.model=" + Prop("ro.product.model")
                + ";ro.product.device=" + Prop("ro.product.device") + ";";
        }

        /// <summary>The handler of a service the adb server opens; null refuses it.</summary>
        public Action<AdbStream> Service(string service)
        {
            if (service.StartsWith("shell:"))
            {
                string command = service.Substring(6);
                return stream => Shell(command, stream);
            }
            if (service == "sync:")
            {
                return Sync;
            }
            if (service == "tcp:" + agentPort)
            {
                return Agent;
            }
            return null;
        }

        private string Prop(string key)
        {
            string value;
            return props.TryGetValue(key, out value) ? value : string.Empty;
        }

        /// <summary>A device path in the phone's file system folder.</summary>
        private string Local(string devicePath)
        {
            string path = Path.GetFullPath(Path.Combine(root, devicePath.TrimStart('/')));
            if (!path.StartsWith(root))
            {
                throw new IOException("outside the file system: " + devicePath);
            }
            return path;
        }

        // ---- shell: the commands the client and adb send; output with CRLF line ends, as a pty gives them.

        private void Shell(string command, AdbStream stream)
        {
            List<string> args = Split(command);
            args.RemoveAll(a => a.StartsWith("<"));
            StringBuilder output = new StringBuilder();
            if (args.Count == 0)
            {
                return;
            }
            string name = args[0];
            args.RemoveAt(0);
            switch (name)
            {
                case "getprop":
                    if (args.Count > 0)
                    {
                        output.AppendLine(Prop(args[0]));
                    }
                    else
                    {
                        foreach (KeyValuePair<string, string> prop in props.OrderBy(p => p.Key, StringComparer.Ordinal))
                        {
                            output.AppendLine("[" + prop.Key + "]: [" + prop.Value + "]");
                        }
                    }
                    break;
                case "pm":
                    Pm(args, output);
                    break;
                case "am":
                    Am(args, output);
                    break;
                case "dumpsys":
                    if (args.Count >= 4 && args[0] == "activity" && args[1] == "broadcasts" && args[2] == "receivers")
                    {
                        Listen(args[3], stream);
                        return;
                    }
                    if (args.Count > 0 && args[0] == "iphonesubinfo")
                    {
                        output.AppendLine("Phone Subscriber Info:");
                        output.AppendLine("  Phone Type = GSM");
                        output.AppendLine("  Device ID = " + Prop("ro.ril.oem.imei"));
                    }
                    break;
                case "rm":
                    foreach (string path in args.Where(a => !a.StartsWith("-")))
                    {
                        File.Delete(Local(path));
                    }
                    break;
                case "sleep":
                    Thread.Sleep((int)(double.Parse(args[0]) * 1000));
                    break;
                default:
                    output.AppendLine("/system/bin/sh: " + name + ": not found");
                    break;
            }
            stream.Write(output.ToString().Replace("\r\n", "\n").Replace("\n", "\r\n"));
        }

        /// <summary>Splits a command line as sh does: blanks separate, quotes and backslashes group.</summary>
        private static List<string> Split(string command)
        {
            List<string> args = new List<string>();
            StringBuilder arg = null;
            char quote = '\0';
            for (int i = 0; i < command.Length; i++)
            {
                char c = command[i];
                if (quote != '\0')
                {
                    if (c == quote)
                    {
                        quote = '\0';
                    }
                    else if (c == '\\' && quote == '"' && i + 1 < command.Length)
                    {
                        arg.Append(command[++i]);
                    }
                    else
                    {
                        arg.Append(c);
                    }
                    continue;
                }
                if (char.IsWhiteSpace(c))
                {
                    if (arg != null)
                    {
                        args.Add(arg.ToString());
                        arg = null;
                    }
                    continue;
                }
                arg = arg ?? new StringBuilder();
                if (c == '\'' || c == '"')
                {
                    quote = c;
                }
                else if (c == '\\' && i + 1 < command.Length)
                {
                    arg.Append(command[++i]);
                }
                else
                {
                    arg.Append(c);
                }
            }
            if (arg != null)
            {
                args.Add(arg.ToString());
            }
            return args;
        }

        // ---- the package manager: packages.list holds "package path" lines.

        private Dictionary<string, string> Packages()
        {
            string list = Local(PACKAGES_LIST);
            Dictionary<string, string> packages = new Dictionary<string, string>();
            if (File.Exists(list))
            {
                foreach (string line in File.ReadAllLines(list))
                {
                    string[] parts = line.Split(new[] { ' ' }, 2);
                    if (parts.Length == 2)
                    {
                        packages[parts[0]] = parts[1];
                    }
                }
            }
            return packages;
        }

        private void SavePackages(Dictionary<string, string> packages)
        {
            string list = Local(PACKAGES_LIST);
            Directory.CreateDirectory(Path.GetDirectoryName(list));
            File.WriteAllLines(list, packages.Select(p => p.Key + " " + p.Value).ToArray());
        }

        public bool IsInstalled(string package)
        {
            lock (packagesLock)
            {
                return Packages().ContainsKey(package);
            }
        }

        private void Pm(List<string> args, StringBuilder output)
        {
            string verb = args.Count > 0 ? args[0] : string.Empty;
            string target = args.Skip(1).LastOrDefault(a => !a.StartsWith("-"));
            lock (packagesLock)
            {
                Dictionary<string, string> packages = Packages();
                if (verb == "list" && target == "packages")
                {
                    bool withPath = args.Contains("-f");
                    foreach (KeyValuePair<string, string> package in packages.OrderBy(p => p.Key, StringComparer.Ordinal))
                    {
                        output.AppendLine("package:" + (withPath ? package.Value + "=" : string.Empty) + package.Key);
                    }
                }
                else if (verb == "install" && target != null)
                {
                    output.AppendLine("\tpkg: " + target);
                    string package = File.Exists(Local(target)) ? PackageOf(Local(target)) : null;
                    if (package == null)
                    {
                        output.AppendLine("Failure [INSTALL_FAILED_INVALID_APK]");
                        return;
                    }
                    if (packages.ContainsKey(package) && !args.Contains("-r"))
                    {
                        output.AppendLine("Failure [INSTALL_FAILED_ALREADY_EXISTS]");
                        return;
                    }
                    string path = "/data/app/" + package + "-1/base.apk";
                    Directory.CreateDirectory(Path.GetDirectoryName(Local(path)));
                    File.Copy(Local(target), Local(path), true);
                    packages[package] = path;
                    SavePackages(packages);
                    output.AppendLine("Success");
                }
                else if (verb == "uninstall" && target != null)
                {
                    if (!packages.ContainsKey(target))
                    {
                        output.AppendLine("Failure [DELETE_FAILED_INTERNAL_ERROR]");
                        return;
                    }
                    File.Delete(Local(packages[target]));
                    packages.Remove(target);
                    SavePackages(packages);
                    output.AppendLine("Success");
                }
                else
                {
                    output.AppendLine("Error: unknown command '" + verb + "'");
                }
            }
        }

        /// <summary>The package name in an APK's manifest, read with aapt as the package parser; null when it is no APK.</summary>
        private static string PackageOf(string apk)
        {
            ProcessStartInfo info = new ProcessStartInfo("aapt", "dump badging \"" + apk + "\"");
            info.UseShellExecute = false;
            info.RedirectStandardOutput = true;
            info.RedirectStandardError = true;
            using (Process aapt = Process.Start(info))
            {
                aapt.StandardError.ReadToEndAsync();
                Match match = Regex.Match(aapt.StandardOutput.ReadToEnd(), "^package: name='([^']+)'", RegexOptions.Multiline);
                aapt.WaitForExit();
                return match.Success ? match.Groups[1].Value : null;
            }
        }

        // ---- broadcasts: am broadcast reaches every shell that watches its action.

        private void Am(List<string> args, StringBuilder output)
        {
            if (args.Count == 0 || args[0] != "broadcast")
            {
                output.AppendLine("Error: unknown command");
                return;
            }
            string action = null, data = string.Empty;
            for (int i = 1; i + 1 < args.Count; i++)
            {
                if (args[i] == "-a")
                {
                    action = args[++i];
                }
                else if (args[i] == "-d")
                {
                    data = args[++i];
                }
                else if (args[i] == "--es" && i + 2 < args.Count)
                {
                    if (args[i + 1] == "data")
                    {
                        data = args[i + 2];
                    }
                    i += 2;
                }
            }
            output.AppendLine("Broadcasting: Intent { act=" + action + " flg=0x400000 }");
            List<AdbStream> targets;
            lock (receivers)
            {
                receivers.RemoveAll(r => r.Value.IsClosed);
                targets = receivers.Where(r => r.Key == action).Select(r => r.Value).ToList();
            }
            foreach (AdbStream receiver in targets)
            {
                receiver.Write("BroadcastMessage: act=" + action + " data=\"" + data + "\"\r\n");
            }
            output.AppendLine("Broadcast completed: result=0");
        }

        /// <summary>Keeps the shell open, showing each later broadcast of the action, until the adb server closes it.</summary>
        private void Listen(string action, AdbStream stream)
        {
            lock (receivers)
            {
                receivers.Add(new KeyValuePair<string, AdbStream>(action, stream));
            }
            byte[] ignored = new byte[256];
            while (stream.Read(ignored, 0, ignored.Length) > 0)
            {
            }
        }

        // ---- sync: STAT, LIST, SEND (push), RECV (pull), QUIT.

        private void Sync(AdbStream stream)
        {
            byte[] header;
            while ((header = stream.ReadExactly(8)) != null)
            {
                string id = Encoding.ASCII.GetString(header, 0, 4);
                byte[] arg = stream.ReadExactly((int)BitConverter.ToUInt32(header, 4));
                if (id == "QUIT" || arg == null)
                {
                    return;
                }
                string path = Encoding.UTF8.GetString(arg);
                switch (id)
                {
                    case "STAT":
                        Stat(Local(path), stream);
                        break;
                    case "LIST":
                        foreach (string entry in Directory.Exists(Local(path)) ? Directory.GetFileSystemEntries(Local(path)) : new string[0])
                        {
                            byte[] name = Encoding.UTF8.GetBytes(Path.GetFileName(entry));
                            stream.Write(Concat(SyncHeader("DENT", Mode(entry)), Stat(entry), BitConverter.GetBytes((uint)name.Length), name));
                        }
                        stream.Write(Concat(SyncHeader("DONE", 0), new byte[12]));
                        break;
                    case "SEND":
                        Receive(path.Substring(0, path.LastIndexOf(',')), stream);
                        break;
                    case "RECV":
                        Send(Local(path), stream);
                        break;
                    default:
                        Fail(stream, "unknown request " + id);
                        return;
                }
            }
        }

        private void Stat(string local, AdbStream stream)
        {
            stream.Write(Concat(SyncHeader("STAT", Mode(local)), Stat(local)));
        }

        private static uint Mode(string local)
        {
            return Directory.Exists(local) ? 0x41edu : File.Exists(local) ? 0x81a4u : 0u;
        }

        /// <summary>Size and modification time of a file, as two little-endian words.</summary>
        private static byte[] Stat(string local)
        {
            bool isFile = File.Exists(local);
            uint size = isFile ? (uint)new FileInfo(local).Length : 0;
            uint mtime = isFile || Directory.Exists(local) ? (uint)new DateTimeOffset(File.GetLastWriteTimeUtc(local)).ToUnixTimeSeconds() : 0;
            return Concat(BitConverter.GetBytes(size), BitConverter.GetBytes(mtime));
        }

        private void Receive(string path, AdbStream stream)
        {
            MemoryStream content = new MemoryStream();
            byte[] header;
            while ((header = stream.ReadExactly(8)) != null)
            {
                string id = Encoding.ASCII.GetString(header, 0, 4);
                uint length = BitConverter.ToUInt32(header, 4);
                if (id == "DONE")
                {
                    string local = Local(path);
                    Directory.CreateDirectory(Path.GetDirectoryName(local));
                    File.WriteAllBytes(local, content.ToArray());
                    stream.Write(SyncHeader("OKAY", 0));
                    return;
                }
                byte[] data = stream.ReadExactly((int)length);
                if (id != "DATA" || data == null)
                {
                    Fail(stream, "bad push");
                    return;
                }
                content.Write(data, 0, data.Length);
            }
        }

        private void Send(string local, AdbStream stream)
        {
            if (!File.Exists(local))
            {
                Fail(stream, "No such file or directory");
                return;
            }
            byte[] content = File.ReadAllBytes(local);
            for (int sent = 0; sent < content.Length; sent += 64 * 1024)
            {
                int n = Math.Min(64 * 1024, content.Length - sent);
                byte[] chunk = new byte[n];
                Array.Copy(content, sent, chunk, 0, n);
                stream.Write(Concat(SyncHeader("DATA", (uint)n), chunk));
            }
            stream.Write(SyncHeader("DONE", 0));
        }

        private static void Fail(AdbStream stream, string message)
        {
            byte[] text = Encoding.UTF8.GetBytes(message);
            stream.Write(Concat(SyncHeader("FAIL", (uint)text.Length), text));
        }

        private static byte[] SyncHeader(string id, uint value)
        {
            return Concat(Encoding.ASCII.GetBytes(id), BitConverter.GetBytes(value));
        }

        private static byte[] Concat(params byte[][] parts)
        {
            return parts.SelectMany(p => p).ToArray();
        }

        // ---- the agent app on its device port: HEAD or GET /PACKAGE answers 200 when PACKAGE is installed.
        // It also serves the phone's files over HTTP: GET /folder/PATH lists a folder as JSON
        // {"files":[{"fileName","fileSize","isDir"}]}, POST /file/PATH/NAME stores the body as PATH/NAME
        // (from the offset a "Range: bytes=N-" header gives, else from the start).

        private void Agent(AdbStream stream)
        {
            List<byte> head = new List<byte>();
            byte[] one = new byte[1];
            while (!(head.Count >= 4 && head[head.Count - 1] == '\n' && head[head.Count - 3] == '\n') && stream.Read(one, 0, 1) > 0)
            {
                head.Add(one[0]);
            }
            string[] lines = Encoding.ASCII.GetString(head.ToArray()).Split(new[] { "\r\n" }, StringSplitOptions.None);
            string[] line = lines[0].Split(' ');
            string path = line.Length > 1 ? Uri.UnescapeDataString(line[1]) : "/";
            Dictionary<string, string> headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (string header in lines.Skip(1).Where(l => l.Contains(":")))
            {
                headers[header.Substring(0, header.IndexOf(':')).Trim()] = header.Substring(header.IndexOf(':') + 1).Trim();
            }
            if (path.StartsWith("/folder/"))
            {
                string dir = Local(path.Substring("/folder".Length));
                IEnumerable<FileSystemInfo> entries = Directory.Exists(dir) ? new DirectoryInfo(dir).GetFileSystemInfos() : new FileSystemInfo[0];
                string json = "{\"files\":[" + string.Join(",", entries.Select(e => "{\"fileName\":\"" + e.Name.Replace("\\", "\\\\").Replace("\"", "\\\"")
                    + "\",\"fileSize\":" + (e is FileInfo ? ((FileInfo)e).Length : 0) + ",\"isDir\":" + (e is DirectoryInfo ? "true" : "false") + "}")) + "]}";
                byte[] body = Encoding.UTF8.GetBytes(json);
                stream.Write("HTTP/1.1 200 OK\r\nContent-Type: application/json\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n");
                stream.Write(body);
                return;
            }
            if (line[0] == "POST" && path.StartsWith("/file/"))
            {
                string value;
                if (headers.TryGetValue("Expect", out value) && value.Equals("100-continue", StringComparison.OrdinalIgnoreCase))
                {
                    stream.Write("HTTP/1.1 100 Continue\r\n\r\n");
                }
                long offset = headers.TryGetValue("Range", out value) ? long.Parse(value.Substring("bytes=".Length).TrimEnd('-')) : 0;
                long length = headers.TryGetValue("Content-Length", out value) ? long.Parse(value) : 0;
                string local = Local(path.Substring("/file".Length));
                Directory.CreateDirectory(Path.GetDirectoryName(local));
                using (FileStream file = new FileStream(local, FileMode.OpenOrCreate, FileAccess.Write))
                {
                    file.SetLength(Math.Min(offset, file.Length));
                    file.Seek(0, SeekOrigin.End);
                    byte[] buffer = new byte[64 * 1024];
                    int n;
                    for (long left = length; left > 0 && (n = stream.Read(buffer, 0, (int)Math.Min(buffer.Length, left))) > 0; left -= n)
                    {
                        file.Write(buffer, 0, n);
                    }
                }
                stream.Write("HTTP/1.1 200 OK\r\nContent-Length: 0\r\nConnection: close\r\n\r\n");
                return;
            }
            bool found = line.Length > 1 && IsInstalled(line[1].TrimStart('/'));
            stream.Write((found ? "HTTP/1.1 200 OK" : "HTTP/1.1 404 Not Found") + "\r\nContent-Length: 0\r\nConnection: close\r\n\r\n");
        }
    }
}
