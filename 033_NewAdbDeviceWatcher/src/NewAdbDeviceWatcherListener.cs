using Adb;
using Logger;
using System.Linq;

namespace NewAdbDeviceWatcher
{
    /// <summary>
    /// This interface should hide from the end user.
    /// </summary>
    public interface NewAdbDeviceWatcherListener
    {
        /// <summary>
        /// Internal counterpart of the public add event; implementers receive each device added.
        /// </summary>
        void onDeviceAdd(AdbDevice device);
        void onDeviceRemove(AdbDevice device);
        /// <summary>
        /// Reports watcher state transitions, such as those around an adb restart.
        /// </summary>
        void onStateChanged(NewAdbDeviceWatcherState state);
    }
}
