using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Adb;
using Logger;
using Tools;

namespace NewAdbDeviceWatcher
{
    public class NewAdbDeviceWatcher : MessageReaderListener, IDeviceWatcher
    {
        private class DeviceSerialComparer : IComparer<AdbDevice>
        {
            public int Compare(AdbDevice o, AdbDevice x)
            {
                // Serials are ordered with culture-sensitive string comparison; sorting and
                // searching must both use this comparer.
                return o.SerialNumber.CompareTo(x.SerialNumber);
            }
        }

        /// <summary>
        /// The first four characters are the payload length in hex, as the adb host protocol
        /// requires: "host:track-devices" is 18 characters, 0x12. Changing the command text means
        /// recomputing this prefix.
        /// </summary>
        private const string TRACK_DEVICE_CMD = "0012host:track-devices";

        /// <summary>
        /// Same length prefix rule: "host:devices" is 12 characters, 0x00C.
        /// </summary>
        private const string LIST_DEVICE_CMD = "000Chost:devices";

        private volatile bool isExit;

        private List<AdbDevice> listDevice;

        private Thread thread;

        private static readonly byte[] LIST_DEVICES_REQUEST = Encoding.ASCII.GetBytes(LIST_DEVICE_CMD);

        private static readonly byte[] TRACK_DEVICES_REQUEST = Encoding.ASCII.GetBytes(TRACK_DEVICE_CMD);

        private static int adb_port = 5037;

        private byte[] dataReceiveBuffer;

        private const string STATUS_OFFLINE = "offline";

        private const string STATUS_DEVICE = "device";

        private const string STATUS_USAUTHORIZED = "unauthorized";

        private static readonly DeviceSerialComparer deviceComparer = new DeviceSerialComparer();

        private TcpClient client;

        private NetworkStream stream;

        private MessageReader mMessageReader;

        private NewAdbDeviceWatcherListener mNewAdbDeviceWatcherListener;

        private object locker;

        private object deviceMutex;

        private NewAdbDeviceWatcherState state;

        public NewAdbDeviceWatcherState State
        {
            get
            {
                return state;
            }
            internal set
            {
                state = value;
                Logger.Logger.GetLogger(this).Info("state changed: " + state);
                if (mNewAdbDeviceWatcherListener != null)
                {
                    mNewAdbDeviceWatcherListener.onStateChanged(state);
                }
            }
        }

        public event AdbDeviceEventHandler DeviceAddEvent;
        public event AdbDeviceEventHandler DeviceRemoveEvent;

        public static IDeviceWatcher getInstance()
        {
            // Not thread-safe: two first calls on different threads can create two instances.
            if (INSTANCE == null)
            {
                INSTANCE = new NewAdbDeviceWatcher();
            }
            return INSTANCE;
        }

        private static IDeviceWatcher INSTANCE;

        private NewAdbDeviceWatcher()
        {
            locker = new object();
            dataReceiveBuffer = new byte[1024];
            deviceMutex = new object();
            state = new NewAdbDeviceWatcherState.NewAdbDeviceWatcherInitState(this);
        }
        /// <summary>
        /// Affects only connections made after the call; an open tracker connection keeps its port.
        /// </summary>
        public static void RedefineAdbPort(int port)
        {
            adb_port = port;
        }

        public void setListener(NewAdbDeviceWatcherListener listener)
        {
            mNewAdbDeviceWatcherListener = listener;
        }

        internal void StartWorker()
        {
            // isExit is volatile so the worker sees StopWorker's write without a lock.
            isExit = false;
            thread = new Thread(Run);
            thread.Start();
        }

        internal void StopWorker()
        {
            isExit = true;
            close();
        }

        internal void close()
        {
            if (client != null && client.Connected)
            {
                client.Close();
            }
            // Dropping the list means the next message after reconnecting reports every device as
            // newly added.
            listDevice = null;
        }

        /// <summary>Drops the connection and the device list; the next connection reports every device again.</summary>
        internal void ClearDevices()
        {
            close();
        }

        internal bool Connect()
        {
            mMessageReader = new MessageReader(this);
            try
            {
                client = new TcpClient();
                client.Connect("127.0.0.1", adb_port);
                stream = client.GetStream();
                stream.Write(TRACK_DEVICES_REQUEST, 0, TRACK_DEVICES_REQUEST.Length);
                return true;
            }
            catch (SocketException se)
            {
                Logger.Logger.GetLogger(this).Info("adb socket cann't connect to server", se);
                return false;
            }
        }

        private bool checkConnectionStatus()
        {
            if (client.Client == null || !client.Client.Connected || !stream.CanRead)
            {
                return false;
            }

            try
            {
                //check whether tcp is closed
                byte[] tmp = new byte[1];
                // A zero-byte send on a non-blocking socket probes the connection without
                // consuming tracker data. Blocking is restored in the finally block so the later
                // stream.Read keeps waiting normally.
                client.Client.Blocking = false;
                client.Client.Send(tmp, 0, SocketFlags.None);
                return true;
            }
            catch (SocketException e)
            {
                //connection closed
                if (e.NativeErrorCode.Equals(10035))
                {
                    return true;
                }
                else
                {
                    Logger.Logger.GetLogger(this).Info("tcp connection closed", e);
                    return false;
                }
            }

            finally
            {
                client.Client.Blocking = true;
            }
        }

        internal bool ReceiveData()
        {
            if (checkConnectionStatus())
            {
                // Returning true with nothing read keeps the state machine polling; the Run loop
                // sleeps 100 ms between calls.
                if (!stream.DataAvailable)
                {
                    return true;
                }
                try
                {
                    // One read takes at most 1024 bytes; MessageReader receives the raw text and
                    // reports whole messages through onMsgCompleted, so a message split across
                    // reads is not parsed here.
                    int bytesRead = stream.Read(dataReceiveBuffer, 0, 1024);
                    if (bytesRead > 0)
                    {
                        var msg = System.Text.Encoding.ASCII.GetString(dataReceiveBuffer, 0, bytesRead);
                        Logger.Logger.GetLogger(this).Info("bytesRead is: " + msg);
                        // A false result from the reader tears the connection down so the state
                        // machine reconnects from scratch.
                        if (onMsgReceived(msg))
                        {
                            return true;
                        }
                        else
                        {
                            client.Client.Shutdown(SocketShutdown.Both);
                            stream.Close();
                            client.Close();
                            return false;
                        }
                    }
                    else
                    {
                        // A read of zero bytes means the server closed the stream.
                        return false;
                    }
                }
                catch (IOException e)
                {
                    if (e.InnerException is SocketException)
                    {
                        // 10060 is WSAETIMEDOUT; only that error closes the socket here, other
                        // read errors just fail this pass.
                        if ((e.InnerException as SocketException).ErrorCode == 10060)
                        {
                            //10060  WSAETIMEDOUT
                            client.Client.Shutdown(SocketShutdown.Both);
                            stream.Close();
                            client.Close();
                        }
                        else
                        {
                            Logger.Logger.GetLogger(this).Info("IOException on read", e);
                        }
                    }
                    else
                    {
                        Logger.Logger.GetLogger(this).Info("IOException on read", e);
                    }

                    return false;
                }
                catch (SocketException e)
                {
                    Logger.Logger.GetLogger(this).Info("failed to read", e);
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        internal bool RecoverAdbServer()
        {
            Logger.Logger.GetLogger(this).Debug("try killing and start adb server");
            return AdbClient.RecoverAdb();
        }

        private void Run()
        {
            while (!isExit)
            {
                lock (locker)
                {
                        // State transitions and their work run under locker, the same lock taken
                        // by start, stop, clear and RequestForRestartingAdb, so a state object
                        // never runs concurrently with a transition request.
                        this.State.work();
                }
                Thread.Sleep(100);
            }
        }

        private bool onMsgReceived(string msg)
        {
            return mMessageReader.onMsgReceived(msg);
        }

        public void onMsgCompleted(string msg)
        {
            List<AdbDevice> tempList = new List<AdbDevice>();
            if (!string.IsNullOrEmpty(msg))
            {
				// A message ending in "offline" is treated as no usable devices: the list is
				// emptied, so every known device is reported removed.
				if(msg.EndsWith("offline")) {
				    updateDevices(new List<AdbDevice>());
					return;
				}
                // The tracker can report one serial on several lines; the first "device" or
                // "offline" entry for a serial is kept, and any other status is overwritten by a
                // later line.
                StringReader reader = new StringReader(msg);
                if (reader.Peek() > 0)
                {
                    string line;   
                    var dict = new Dictionary<string, string>();

                    while (!string.IsNullOrEmpty((line = reader.ReadLine()))) {
                        var args = line.Split(new[] {'\t'}, StringSplitOptions.RemoveEmptyEntries);
                        if (args.Length == 2) {
                            var serial = args[0];
                            string state;
                            if (!serial.Contains("List of devices attached")) {
                                state = args[1];

                                if (!dict.ContainsKey(serial)) {
                                    dict.Add(serial, state);
                                }
                                else {
                                    if (dict[serial].CompareTo(STATUS_DEVICE) != 0 && dict[serial].CompareTo(STATUS_OFFLINE) != 0) {
                                        dict[serial] = state;
                                    }
                                }
                            }
                        }
                    }

                    foreach (var kv in dict)
                    {
                        var stateAA = kv.Value;
                        if (stateAA.CompareTo(STATUS_DEVICE) == 0) 
                        {
                            tempList.Add(new AdbDevice(kv.Key, AdbDevice.AdbDeviceState.STATUS_DEVICE));
                        }
                        else if (stateAA.CompareTo(STATUS_OFFLINE) == 0)
                        {
                            // An "offline" entry is probed with a no-op shell command because it
                            // can hide an unauthorized device; quotes in the serial are escaped so
                            // the argument stays one token. This runs a process synchronously on
                            // the worker thread for each offline device.
                            var cmd = string.Format("-s \"{0}\" shell sleep 0", kv.Key.Replace("\"", "\\\""));
                            cmd = AdbClient.PrefixAdbArgs(cmd);
                            var error = CommandHelper.excute(AdbClient.GetAdbExeName(), cmd, true);
                            if (error.Error != null && error.Error.Contains("unauthorized")) {
                                tempList.Add(new AdbDevice(kv.Key, AdbDevice.AdbDeviceState.STATUS_USAUTHORIZED));
                            } else {
                                tempList.Add(new AdbDevice(kv.Key, AdbDevice.AdbDeviceState.STATUS_OFFLINE));
                            }
                        }
                        else if (stateAA.CompareTo(STATUS_USAUTHORIZED) == 0)
                        {
                            tempList.Add(new AdbDevice(kv.Key, AdbDevice.AdbDeviceState.STATUS_USAUTHORIZED));
                        }
                    }
                }
            }
            updateDevices(tempList);
        }
        private void updateDevices(List<AdbDevice> newList) {
        
            var oldList = listDevice;

            // Both lists must stay sorted by serial for the BinarySearch calls below; listDevice
            // is re-sorted after every change for the same reason.
            newList.Sort(deviceComparer);
            var isIdentical = true;
            var index = -1;
            var addList = new List<AdbDevice>();
            var removeList = new List<AdbDevice>();
            if (oldList != null) {
                foreach (var device in oldList) {
                   
                    // Devices present in both lists keep their old AdbDevice object, whose state
                    // is updated in place, so listeners holding that object see the change and no
                    // add/remove event fires.
                    if ((index = newList.BinarySearch(device, deviceComparer)) < 0)
                    {
                        removeList.Add(device);
                        isIdentical = false;
                        continue;
                    }
                    else
                    {
                        var temp = newList[index];
                        if (device.State != temp.State)
                        {
                            // A state-only change leaves isIdentical true, so no event is raised
                            // for it.
                            device.setState(temp.State);
                        }
                    }
                }
                foreach (var device in newList)
                {
                    if (oldList.BinarySearch(device, deviceComparer) < 0)
                    {
                        addList.Add(device);
                        isIdentical = false;
                        continue;
                    }

                }
            } else {
                // 第一次增加
                isIdentical = false;
                foreach(var device in newList) {
                    addList.Add(device);
                }
            }
            if (!isIdentical)
            {
                // Only the list mutation is under deviceMutex; events fire outside it so handlers
                // can call getDeviceList or IsInDeviceActive without waiting on this lock.
                lock (deviceMutex)
                {
                    // 第一次
                    if (listDevice == null) {
                        // On the first update the sorted new list becomes the stored list itself.
                        listDevice = newList;
                    } else {
                        foreach(var device in removeList) {
                            listDevice.Remove(device);
                        }
                        foreach(var device in addList) {
                            listDevice.Add(device);
                        }
                    }
                    listDevice.Sort(deviceComparer);
                }

                // Removals are announced before additions, so a serial that leaves and returns in
                // one message does not appear as two live devices.
                foreach (var device in removeList)
                {
                    device.TriggerRemove();
                    notifyDeviceRemove(device);
                }
                foreach (var device in addList)
                {
                    notifydeviceAdd(device);
                }

            }
        }

        private void notifydeviceAdd(AdbDevice device)
        {
            Logger.Logger.GetLogger(this).Info("notify device insert " + device.SerialNumber);

            if (mNewAdbDeviceWatcherListener != null)
            {
                mNewAdbDeviceWatcherListener.onDeviceAdd(device);
            }
            if (DeviceAddEvent != null)
            {
                DeviceAddEvent(device);
            }
        }

        private void notifyDeviceRemove(AdbDevice device)
        {
            Logger.Logger.GetLogger(this).Info("notify device remove " + device.SerialNumber);
            if (mNewAdbDeviceWatcherListener != null)
            {
                mNewAdbDeviceWatcherListener.onDeviceRemove(device);
            }
            if (DeviceRemoveEvent != null)
            {
                DeviceRemoveEvent(device);
            }
        }

        List<AdbDevice> IDeviceWatcher.getDeviceList()
        {
            lock (deviceMutex)
            {
                if (listDevice == null)
                {
                    return null;                
                }
                // Returns a new list holding the same AdbDevice objects, so callers can iterate it
                // while the watcher changes its own list.
                return listDevice.ConvertAll(device =>
                    {
                        return device;
                    });
            }
        }

        bool IDeviceWatcher.IsInDeviceActive(string serialNumber)
        {
            lock (deviceMutex)
            {
                if (listDevice == null)
                {
                    return false;
                }
                else
                {
                    AdbDevice device;
                    device = listDevice.Find(item => item.SerialNumber == serialNumber);
                    return device != null && device.State == Adb.AdbDevice.AdbDeviceState.STATUS_DEVICE;
                }
            }
        }

        void IDeviceWatcher.start()
        {
            lock (locker)
            {
                Logger.Logger.GetLogger(this).Info("IDeviceWatcher start");
                this.State.start();
            }
        }

        void IDeviceWatcher.stop()
        {
            lock (locker)
            {
                Logger.Logger.GetLogger(this).Info("IDeviceWatcher stop");
                this.State.stop();
                listDevice = null;
            }
            // Join happens after the lock is released; the worker takes locker on every pass and
            // would otherwise deadlock.
            if (thread != null)
            {
                thread.Join();
            }
        }

        void IDeviceWatcher.clear()
        {
            lock (locker)
            {
                this.State.clear();
                listDevice = null;
            }
        }

        void IDeviceWatcher.RequestForRestartingAdb()
        {
            lock (locker)
            {
                this.State.RequestForRestartingAdb();
            }
        }

    }
}
