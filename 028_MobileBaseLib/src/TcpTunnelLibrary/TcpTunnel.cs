/*
 * Sets up an ADB port forward from a free local port to one of several device-side server ports,
 * checks it with an HTTP request, and reports the working port through the Successed event. Init
 * must supply a config first. Start and Reset then queue a thread-pool job that runs Task, guarded
 * by an Interlocked busy flag. Task loops: broadcast, clear the forwards, pick a port, then
 * TryingForward, which calls SetReverse. Close clears _isRunning, which every loop checks, and
 * nothing in this class sets it back to true.
 */
using Adb;
using Logger;
using MobileBaseLib;
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using Tools;

namespace TcpTunnelLibrary
{
    public class TcpTunnel : ITcpTunnel
    {
        /// <summary>
        /// Backing delegate for Successed; OnSuccess raises it with the port that passed the HTTP
        /// check.
        /// </summary>
        private EventHandler<SuccessEventArgs> _OnSuccess;
        private bool _isRunning;
        private int _maxTryingForward;
        private AdbClient _client;
        /// <summary>
        /// Zero before any attempt, -1 while Task is searching, and the verified local port
        /// afterwards; IsConnected tests for a positive value.
        /// </summary>
        private int _connectedPort;
        /// <summary>
        /// Device-side ports that SetReverse tries in this order; its loop indexes exactly five of
        /// them.
        /// </summary>
        private int[] _deviceServerPorts;
        /// <summary>
        /// Busy flag, 0 or 1, swapped with Interlocked so only one Start or Reset job runs at a
        /// time; the queued worker sets it back to 0 when done.
        /// </summary>
        private int _resetDeviceManager;
        private string _ipAddress;
        private AndroidDaemonConfig2 _config;
        /// <summary>
        /// Range index chosen by Start and reused by Reset, so a reset searches the same local port
        /// band.
        /// </summary>
        private int _number;

        public event EventHandler<SuccessEventArgs> Successed
        {
            add
            {
                _OnSuccess = (EventHandler<SuccessEventArgs>)Delegate.Combine(_OnSuccess, value);
            }

            remove
            {
                _OnSuccess = (EventHandler<SuccessEventArgs>)Delegate.Remove(_OnSuccess, value);
            }
        }

        public int connectedPort
        {
            get
            {
                return _connectedPort;
            }

            private set
            {
                _connectedPort = value;
            }
        }

        public bool IsConnected
        {
            get { return connectedPort > 0; }
        }

        public string ConnectedIPEndPoint => _ipAddress + ":" + connectedPort.ToString();
        public AndroidDaemonConfig2 Config { get { return _config; } }

        public TcpTunnel(IAdbClient adb)
        {
            _isRunning = true;
            _deviceServerPorts = new int[] { 11066, 11088, 11099, 22011, 22022 };
            _number = 1;
            // The cast requires the concrete AdbClient; any other IAdbClient implementation throws
            // InvalidCastException here.
            _client = (AdbClient)adb;
            this._ipAddress = "127.0.0.1";
        }

        public void Init(AndroidDaemonConfig2 config)
        {
            _config = config;
        }

        /// <summary>
        /// Queues one connection job; without a config from Init, or while another job holds the
        /// busy flag, the call returns at once.
        /// </summary>
        public void Start(int number = 1)
        {
            if (this._config != null)
            {
                if (Interlocked.Exchange(ref this._resetDeviceManager, 1) == 1)
                {
                    return;
                }
                if (!_isRunning)
                {
                    Logger.Logger.GetLogger("ADBStream").Info("隧道连接启动时发现实例已经被停止运行了");
                    return;
                }
                // Values below 1 are clamped to 1, so the port band never starts below 30000.
                if (number < 1)
                {
                    number = 1;
                }
                this._number = number;
                ThreadPool.QueueUserWorkItem((o) =>
                {
                    // When already connected, the existing port is reported again without touching
                    // the forwards.
                    if (this.connectedPort > 0)
                    {
                        SuccessEventArgs e = new SuccessEventArgs();
                        e.Port = this.connectedPort;
                        this.OnSuccess(e);
                    }
                    else
                    {
                        Task(number);
                    }
                    Interlocked.Exchange(ref this._resetDeviceManager, 0);
                });
            }
        }

        public void Reset()
        {
            if(this._config != null)
            {
                if (Interlocked.Exchange(ref this._resetDeviceManager, 1) == 1)
                {
                    return;
                }
                if (!_isRunning)
                {
                    Logger.Logger.GetLogger("ADBStream").Info("tunnel connecting started after tunnel instance closed");
                    return;
                }
                ThreadPool.QueueUserWorkItem(ResetDeviceController);
            }
        }

        /// <summary>
        /// 执行尝试连接手机端并且创建ADB隧道的任务
        /// </summary>
        private void Task(int number)
        {
            connectedPort = -1;
            int port = 0;
            // Each number gets its own 500-port band: number 1 searches 30000 to 30500, and number
            // 3 searches 31000 to 31500.
            int MaxPort = 30000 + 500 * (number - 1);
            int AddPort = MaxPort + 500;
            Stopwatch sw = Stopwatch.StartNew();
            while (_isRunning)
            {
                BroadcastErrno error;
                _client.broadcast(_config.Server, -1, out error);
                // A missing, offline or disconnected device stops the instance for good, as Close
                // does, and no Successed event is raised.
                if (error.Code == AdbErrno.DEVICE_DISCONNECTED || error.Code == AdbErrno.DEVICE_NOT_FOUND || error.Code == AdbErrno.DEVICE_OFFLINE)
                {
                    _isRunning = false;
                    return;
                }
                //清除所有端口转发
                _client.ForwardRemoveAll();
                Thread.Sleep(1000);
                //在范围内获取一个空闲端口
                port = Netport.GetFreePortBetween(MaxPort, AddPort);
                // On failure the forward just made is removed, and the loop starts over with a new
                // broadcast and a fresh free port.
                bool isSucc = TryingForward(port);
                if (isSucc)
                {
                    break;
                }
                else
                {
                    _client.ForwardRemove(port);
                    Logger.Logger.GetLogger(this).Info("启动端口失败尝试移除端口");
                }
            }
            sw.Stop();
            Logger.Logger.GetLogger(this).Info($"重新获取端口{port}成功，共计用时{sw.Elapsed}");
            // Set only after the loop, so IsConnected stays false while ports are still being
            // tested.
            this.connectedPort = port;
            SuccessEventArgs ess = new SuccessEventArgs();
            ess.Port = port;
            OnSuccess(ess);
        }

        public void Close()
        {
            _isRunning = false;
        }

        /// <summary>
        /// Calls SetReverse up to ten times, giving up to 50 bind-and-check rounds on one local
        /// port; Close makes it return false early.
        /// </summary>
        bool TryingForward(int port)
        {
            for (int i = 1; i <= 10; i++)
            {
                if (!_isRunning) return false;
                if (SetReverse(port))
                {
                    Logger.Logger.GetLogger(this).Info(string.Format("第{0}次尝试设置端口成功", i));
                    return true;
                }
            }
            Logger.Logger.GetLogger(this).Info(string.Format("设置端口尝试失败 没有尝试次数了 可以换基础端口号重新设置的方法"));
            return false;
        }
        /// <summary>
        /// 设置一个端口转发的具体方法
        /// </summary>
        bool SetReverse(int port)
        {
            for (int i = 0; i < 5; i++)
            {
                int bind_port = _deviceServerPorts[i];
                // The check goes through the local forwarded port, so a 200 reply means the chosen
                // device port answers for the configured package path.
                string testUrl = $"http://{_ipAddress}:{port}/{this._config.Package}";
                System.Threading.Thread.Sleep(500);
                BindTcpErrno error;
                //给端口设置bind
                _client.bindTcpPort(port, bind_port, out error);
                if (error.Code == AdbErrno.DEVICE_DISCONNECTED || error.Code == AdbErrno.DEVICE_NOT_FOUND || error.Code == AdbErrno.DEVICE_OFFLINE)
                {
                    return false;
                }
                try
                {
                    var request = WebRequest.CreateDefault(new Uri(testUrl));
                    request.Method = "HEAD";
                    // The worst case for one SetReverse call is five rounds of a 0.5 s sleep plus
                    // a 5 s timeout, about 27.5 s.
                    request.Timeout = 5000;
                    using (HttpWebResponse respons = (HttpWebResponse)request.GetResponse())
                    {
                        if (respons.StatusCode == HttpStatusCode.OK)
                        {
                            // i is zero-based here, unlike the attempt count logged by
                            // TryingForward.
                            Logger.Logger.GetLogger(this).Info($"检测到指定端口[{port}]。转发端口[{bind_port}]成功,位于第{i}次");
                            return true;
                        }
                    }
                }
                catch (Exception exce) { Debug.WriteLine(exce); }
            }
            Logger.Logger.GetLogger(this).Info("尝试5次都未能转发成功");
            return false;
        }
        private void OnSuccess(SuccessEventArgs ess)
        {
            // Copying the delegate first means a handler removed on another thread between the
            // check and the call cannot make it run on null.
            EventHandler<SuccessEventArgs> successed = _OnSuccess;
            if (null != successed)
            {
                successed(this, ess);
            }
        }
        /// <summary>
        /// Acts only while connected and otherwise does nothing. It POSTs the package and receiver
        /// as query values with 30 s timeouts and reads the body only on a 200 reply. Every
        /// outcome, including exceptions, is logged.
        /// </summary>
        public void OpenDeviceManager(string packageName, string receiver)
        {
            if (IsConnected)
            {
                try
                {
                    var testHttp = WebRequest.Create($"http://{this.ConnectedIPEndPoint}/LaunchManager?package={packageName}&receiver={receiver}") as HttpWebRequest;
                    testHttp.Method = "POST";
                    testHttp.Timeout = 30000;
                    testHttp.ReadWriteTimeout = 30000;
                    testHttp.Accept = "text/plain, */*; q=0.01";
                    testHttp.Headers.Set("X-Requested-With", "XMLHttpRequest");
                    using (HttpWebResponse repsone = (HttpWebResponse)testHttp.GetResponse())
                    {
                        string responseText = string.Empty;
                        if (repsone.StatusCode == HttpStatusCode.OK)
                        {
                            responseText = new StreamReader(repsone.GetResponseStream(), Encoding.UTF8).ReadToEnd();
                        }
                        Logger.Logger.GetLogger(this).Info("OpenDeviceManager : " + repsone.StatusCode + ", " + responseText + " , " + "packageName : " + packageName + " , " + "receiver : " + receiver);
                    }
                }
                catch (Exception exce)
                {
                    Logger.Logger.GetLogger(this).Error("远程调用启动设备管理器应用", exce);
                }
            }
        }

        private void ResetDeviceController(object o)
        {
            // Unlike Start, this always rebuilds the forward, even when a port is already
            // connected, then clears the busy flag.
            Task(this._number);
            Interlocked.Exchange(ref this._resetDeviceManager, 0);
        }
    }
}
