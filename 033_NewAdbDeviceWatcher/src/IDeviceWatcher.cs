using Adb;
using System;
using System.Collections.Generic;

namespace NewAdbDeviceWatcher
{
    /// <summary>
    /// Contract for watching devices attached through the adb server. Events are not raised between
    /// RequestForRestartingAdb and the end of the watcher thread, so callers must not treat that
    /// silence as devices being removed; DeviceAddEvent resumes once the server has restarted.
    /// </summary>
    public interface IDeviceWatcher
    {
        /// <summary>
        /// DeviceAdd Event.
        /// 
        /// This event don't get calls after RequestForRestartingAdb called.
        /// Wait for the watcher thread finished to restart adb server.
        /// 
        /// Ex.
        /// - DeviceAdd
        /// - DeviceAdd
        /// - DeviceRemove
        /// - requests for restarting adb
        /// - watcher thread finished (adb restarted)
        /// - DeviceAdd
        /// </summary>
        event AdbDeviceEventHandler DeviceAddEvent;
        /// <summary>
        /// DeviceRemove Event.
        /// 
        /// This event don't get calls after RequestForRestartingAdb called.
        /// Wait for the watcher thread finished to restart adb server.
        /// 
        /// </summary>
        event AdbDeviceEventHandler DeviceRemoveEvent;

        /// <summary>
        /// Gets the device list.
        /// 
        /// If you just want to check one device, using IsInDeviceActive() method instead for better performance.
        /// </summary>
        List<AdbDevice> getDeviceList();

        /// <summary>
        /// Determines whether the device with the specified serial number is active.
        /// </summary>
        /// <param name="serialNumber">The serial number.</param>
        /// <returns>
        ///   <c>true</c> if the device is active; otherwise, <c>false</c>.
        /// </returns>
        Boolean IsInDeviceActive(String serialNumber);


        /// <summary>
        /// Starts watching the adb devices.
        /// </summary>
        void start();

        /// <summary>
        /// Stops watching the adb devices.
        /// </summary>
        void stop();

        /// <summary>
        /// Clears all devices in device list.
        /// </summary>
        void clear();

        /// <summary>
        /// Requests for restarting adb.
        /// </summary>
        void RequestForRestartingAdb();
    }
}
