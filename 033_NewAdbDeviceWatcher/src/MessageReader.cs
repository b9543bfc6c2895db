using System.Globalization;
using System.Text;

namespace NewAdbDeviceWatcher
{
    /// <summary>
    /// Reads the adb server's answer to host:track-devices as it arrives in pieces: "OKAY", then
    /// messages of four hex digits of length and that many characters. Each whole message goes to
    /// the listener.
    /// </summary>
    public class MessageReader
    {
        private const string OKAY = "OKAY";

        private MessageReaderListener mListener;
        private StringBuilder mPending = new StringBuilder();
        private bool mIsOkayRead;

        public MessageReader(MessageReaderListener listener)
        {
            mListener = listener;
        }

        /// <summary>False when the server refused the request or sent a bad length.</summary>
        public bool onMsgReceived(string msg)
        {
            mPending.Append(msg);
            if (!mIsOkayRead)
            {
                if (mPending.Length < OKAY.Length)
                {
                    return true;
                }
                if (mPending.ToString(0, OKAY.Length) != OKAY)
                {
                    Logger.Logger.GetLogger(this).Info("adb server refused: " + mPending);
                    return false;
                }
                mPending.Remove(0, OKAY.Length);
                mIsOkayRead = true;
            }
            int length;
            while (mPending.Length >= 4)
            {
                if (!int.TryParse(mPending.ToString(0, 4), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out length))
                {
                    Logger.Logger.GetLogger(this).Info("bad message from adb server: " + mPending);
                    return false;
                }
                if (mPending.Length < 4 + length)
                {
                    break;
                }
                string message = mPending.ToString(4, length);
                mPending.Remove(0, 4 + length);
                mListener.onMsgCompleted(message);
            }
            return true;
        }
    }
}
