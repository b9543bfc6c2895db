/*
 * Wraps each ADB device reported by the shared NewAdbDeviceWatcher in an AndroidMobile and passes
 * it to the base class's onMobileAdd, and passes it to onMobileRemove when the device goes away.
 * Start subscribes to the watcher's add and remove events and Stop unsubscribes them. Live mobiles
 * are kept in a map keyed by serial number, and both handlers change that map under one lock. The
 * APK path, start command and target from the constructor are handed unchanged to every
 * AdbConnector.
 */
using System.Collections.Generic;

using NewAdbDeviceWatcher;
using Logger;
using Adb;
using MobileUtil2;
using MobileConnector;

namespace MobileSentry {
    /// <summary>
    /// 监听Adb设备mobile类
    /// </summary>
    public class AdbSentry : MobileSentry {
        /// <summary>
        /// Keyed by device serial number, the same value written to AndroidMobile.Id, so a removal
        /// can find the mobile its add created.
        /// </summary>
        private Dictionary<string, AndroidMobile> _mobileLst;
        private object _SyncObj;

        private string _apkPath;
        private string _startCmd;
        private string _target;

        /// <summary>
        /// APK path, start command and target stay null here and are passed to each AdbConnector as
        /// null.
        /// </summary>
        public AdbSentry() {
            this._mobileLst = new Dictionary<string, AndroidMobile>();
            this._SyncObj = new object();
        }

        public AdbSentry(string apkPath,string startCmd,string target) {
            this._mobileLst = new Dictionary<string, AndroidMobile>();
            this._SyncObj = new object();

            this._apkPath = apkPath;
            this._startCmd = startCmd;
            this._target = target;
        }

        /// <summary>
        /// 开始监听Adb设备mobile
        /// </summary>
        public override void Start() {
            // Batch mode is entered before the handlers are attached, and Stop detaches them
            // before ending it, so events are only handled while batch mode is on.
            AdbClient.BeginBatchMode();

            var x = NewAdbDeviceWatcher.NewAdbDeviceWatcher.getInstance();
            x.DeviceAddEvent += new AdbDeviceEventHandler(onDeviceAdd);
            x.DeviceRemoveEvent += new AdbDeviceEventHandler(onDeviceRemove);
        }

        /// <summary>
        /// 终止监听Adb设备mobile
        /// </summary>
        public override void Stop() {
            var x = NewAdbDeviceWatcher.NewAdbDeviceWatcher.getInstance();
            // A new delegate detaches the handler added in Start because delegates compare equal
            // by target and method.
            x.DeviceAddEvent -= new AdbDeviceEventHandler(onDeviceAdd);
            x.DeviceRemoveEvent -= new AdbDeviceEventHandler(onDeviceRemove);

            AdbClient.EndBatchMode();
        }

        private void onDeviceAdd(AdbDevice device) {
            // Serializes add and remove callbacks so a disconnect cannot interleave with the
            // connect of the same serial.
            lock (_SyncObj) {
                Logger.Logger.GetLogger(this).InfoFormat("Device({0}) has connected at ({1}).", device.SerialNumber, device.State);

                var x = new AndroidMobile(new AdbConnector(
                    this._apkPath,device,
                    this._startCmd,
                    this._target
                ) as MobileConnector.MobileConnector);
                x.Id = device.SerialNumber;

                // The indexer overwrites on a repeated serial instead of throwing, and onMobileAdd
                // is raised again for the new wrapper.
                _mobileLst[device.SerialNumber] = x;

                // Raised while the lock is held, so subscribers run inside it.
                onMobileAdd(this, x);
            }
        }

        private void onDeviceRemove(AdbDevice device) {
            lock (_SyncObj) {
                Logger.Logger.GetLogger(this).InfoFormat("Device({0}) has disconnected at ({1}).", device.SerialNumber, device.State);

                // Serials never added, or already removed, are only logged and raise no remove
                // notification.
                if (_mobileLst.ContainsKey(device.SerialNumber)) {
                    var _mobile = _mobileLst[device.SerialNumber];
                    _mobileLst.Remove(device.SerialNumber);
                    onMobileRemove(this, _mobile);
                }

                Logger.Logger.GetLogger(this).InfoFormat("Device({0}) has removed at ({1}).", device.SerialNumber, device.State);
            }
        }
    }
}
