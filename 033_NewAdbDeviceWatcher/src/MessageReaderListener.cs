/*
 * Declares a one-method callback that receives a completed message string.
 */
using Logger;

namespace NewAdbDeviceWatcher
{
    public interface MessageReaderListener
    {
        void onMsgCompleted(string msg);
    }
}
