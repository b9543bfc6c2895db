// Stand-in for an Android phone: adb's transport protocol on one TCP connection from the adb server.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace AndroidPhone
{
    /// <summary>One adb server's connection: 24-byte message headers, then the streams it opens.</summary>
    public class AdbConnection
    {
        private const uint A_CNXN = 0x4e584e43, A_OPEN = 0x4e45504f, A_OKAY = 0x59414b4f, A_CLSE = 0x45534c43, A_WRTE = 0x45545257;
        private const uint VERSION = 0x01000001;
        private const int MAX_DATA = 256 * 1024;

        private readonly TcpClient client;
        private readonly NetworkStream net;
        private readonly Phone phone;
        private readonly object writeLock = new object();
        private readonly Dictionary<uint, AdbStream> streams = new Dictionary<uint, AdbStream>();
        private int maxData = 4096;
        private uint lastId;

        public AdbConnection(TcpClient client, Phone phone)
        {
            this.client = client;
            this.net = client.GetStream();
            this.phone = phone;
        }

        public void Run()
        {
            try
            {
                uint[] header = new uint[6];
                byte[] raw = new byte[24];
                while (ReadFully(raw))
                {
                    for (int i = 0; i < 6; i++)
                    {
                        header[i] = BitConverter.ToUInt32(raw, i * 4);
                    }
                    byte[] data = new byte[header[3]];
                    if (!ReadFully(data))
                    {
                        break;
                    }
                    Dispatch(header[0], header[1], header[2], data);
                }
            }
            catch (IOException)
            {
            }
            lock (streams)
            {
                foreach (AdbStream stream in streams.Values)
                {
                    stream.RemoteClosed();
                }
                streams.Clear();
            }
            client.Close();
        }

        private void Dispatch(uint command, uint arg0, uint arg1, byte[] data)
        {
            AdbStream stream;
            switch (command)
            {
                case A_CNXN:
                    maxData = (int)Math.Min(arg1, MAX_DATA);
                    Send(A_CNXN, VERSION, MAX_DATA, Encoding.ASCII.GetBytes(phone.Banner()));
                    break;
                case A_OPEN:
                    Open(arg0, Encoding.UTF8.GetString(data).TrimEnd('\0'));
                    break;
                case A_OKAY:
                    if ((stream = Find(arg1)) != null)
                    {
                        stream.Acked();
                    }
                    break;
                case A_WRTE:
                    if ((stream = Find(arg1)) != null)
                    {
                        stream.Received(data);
                        Send(A_OKAY, arg1, arg0, null);
                    }
                    break;
                case A_CLSE:
                    if ((stream = Find(arg1)) != null)
                    {
                        lock (streams)
                        {
                            streams.Remove(arg1);
                        }
                        stream.RemoteClosed();
                    }
                    break;
            }
        }

        private AdbStream Find(uint id)
        {
            lock (streams)
            {
                AdbStream stream;
                return streams.TryGetValue(id, out stream) ? stream : null;
            }
        }

        private void Open(uint remoteId, string service)
        {
            Console.Error.WriteLine("OPEN " + service);
            Action<AdbStream> handler = phone.Service(service);
            if (handler == null)
            {
                Send(A_CLSE, 0, remoteId, null);
                return;
            }
            AdbStream stream;
            lock (streams)
            {
                stream = new AdbStream(this, ++lastId, remoteId);
                streams[stream.LocalId] = stream;
            }
            Send(A_OKAY, stream.LocalId, remoteId, null);
            new Thread(() =>
            {
                try
                {
                    handler(stream);
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine(service + ": " + e);
                }
                stream.Close();
            }) { IsBackground = true }.Start();
        }

        internal void Send(uint command, uint arg0, uint arg1, byte[] data)
        {
            int length = data == null ? 0 : data.Length;
            uint sum = 0;
            for (int i = 0; i < length; i++)
            {
                sum += data[i];
            }
            byte[] packet = new byte[24 + length];
            uint[] header = { command, arg0, arg1, (uint)length, sum, command ^ 0xffffffff };
            for (int i = 0; i < 6; i++)
            {
                BitConverter.GetBytes(header[i]).CopyTo(packet, i * 4);
            }
            if (length > 0)
            {
                data.CopyTo(packet, 24);
            }
            lock (writeLock)
            {
                try
                {
                    net.Write(packet, 0, packet.Length);
                }
                catch (IOException)
                {
                }
                catch (ObjectDisposedException)
                {
                }
            }
        }

        internal void Forget(AdbStream stream)
        {
            lock (streams)
            {
                streams.Remove(stream.LocalId);
            }
        }

        internal int MaxData
        {
            get { return maxData; }
        }

        private bool ReadFully(byte[] buffer)
        {
            int read = 0;
            while (read < buffer.Length)
            {
                int n = net.Read(buffer, read, buffer.Length - read);
                if (n <= 0)
                {
                    return false;
                }
                read += n;
            }
            return true;
        }
    }

    /// <summary>One stream: what the adb server writes to it is read here; writes wait for each OKAY.</summary>
    public class AdbStream
    {
        private const int ACK_MS = 10000;

        private readonly AdbConnection connection;
        private readonly uint remoteId;
        private readonly BlockingCollection<byte[]> incoming = new BlockingCollection<byte[]>();
        private readonly SemaphoreSlim acks = new SemaphoreSlim(0);
        private byte[] current = new byte[0];
        private int offset;
        private volatile bool closed;

        public uint LocalId { get; private set; }

        public bool IsClosed
        {
            get { return closed; }
        }

        internal AdbStream(AdbConnection connection, uint localId, uint remoteId)
        {
            this.connection = connection;
            this.LocalId = localId;
            this.remoteId = remoteId;
        }

        internal void Received(byte[] data)
        {
            if (!incoming.IsAddingCompleted)
            {
                incoming.Add(data);
            }
        }

        internal void Acked()
        {
            acks.Release();
        }

        internal void RemoteClosed()
        {
            closed = true;
            incoming.CompleteAdding();
            acks.Release();
        }

        /// <summary>Up to count bytes; 0 at the end of the stream.</summary>
        public int Read(byte[] buffer, int start, int count)
        {
            while (offset == current.Length)
            {
                byte[] next;
                if (!incoming.TryTake(out next, Timeout.Infinite))
                {
                    return 0;
                }
                current = next;
                offset = 0;
            }
            int n = Math.Min(count, current.Length - offset);
            Array.Copy(current, offset, buffer, start, n);
            offset += n;
            return n;
        }

        /// <summary>Exactly count bytes, or null at the end of the stream.</summary>
        public byte[] ReadExactly(int count)
        {
            byte[] buffer = new byte[count];
            for (int read = 0; read < count; )
            {
                int n = Read(buffer, read, count - read);
                if (n == 0)
                {
                    return null;
                }
                read += n;
            }
            return buffer;
        }

        /// <summary>False once the stream is closed.</summary>
        public bool Write(byte[] data)
        {
            for (int sent = 0; sent < data.Length && !closed; )
            {
                int n = Math.Min(connection.MaxData, data.Length - sent);
                byte[] chunk = new byte[n];
                Array.Copy(data, sent, chunk, 0, n);
                connection.Send(0x45545257, LocalId, remoteId, chunk);
                if (!acks.Wait(ACK_MS))
                {
                    closed = true;
                }
                sent += n;
            }
            return !closed;
        }

        public bool Write(string text)
        {
            return Write(Encoding.UTF8.GetBytes(text));
        }

        public void Close()
        {
            if (!closed)
            {
                closed = true;
                connection.Send(0x45534c43, LocalId, remoteId, null);
            }
            connection.Forget(this);
        }
    }
}
