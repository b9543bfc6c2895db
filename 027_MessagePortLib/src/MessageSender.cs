/*
 * Sends a JsonMessage to the device as an adb broadcast. send sets the timestamp field, pulls out
 * any id field, Base64-encodes the UTF-8 JSON and broadcasts ACTION_MESSAGE#<id><base64> to the
 * target through AdbClient. nextPortId builds ids from a per-instance prefix taken from the
 * construction time and a process-wide counter.
 */
using System;
using System.Text;

using Adb;
using Logger;
using Tools;

namespace MessagePortLib
{
    public class MessageSender
    {
        public const string KEY_TYPE = "type";
        public const string TYPE_REQ = "req";
        public const string KEY_VERB = "verb";
        /// <summary>The verb of the agent's answer to the active test.</summary>
        public const string ACTIVE_TEST_ANSCER = "activeTestAnswer";
        public const string KEY_REASON = "reason";

        private AdbClient mClient;
        private static long mIdIndex;

        private string mIdPrefix;
        private string mTarget;

        public MessageSender(AdbClient client, String target)
        {
            mClient = client;
            mIdPrefix = DateTime.Now.ToString("yyyyMMddHHmmss.");
            mTarget = target;
        }

        public bool send(JsonMessage msg, out BroadcastErrno errno)
        {
            fillTimestamp(msg);
            Logger.Logger.GetLogger(this).DebugFormat("Sent message: {0}", msg.ToString());

            // The id travels outside the encoded payload, so it is removed from msg before
            // serializing, which changes the caller's object; the log line above still shows it.
            string id = null;
            if (msg.TryGetValue(JsonMessage.FIELD_ID, out id))
            {
                msg.Remove(JsonMessage.FIELD_ID);
            }
            string data = msg.ToString();

            data = Convert.ToBase64String(Encoding.UTF8.GetBytes(data));
            if (id != null)
            {
                // No separator is added: an id of abc.0 is followed directly by the Base64 text.
                data = id + data;
            }
            if (mClient.broadcast(mTarget, MessagePort.ACTION_MESSAGE + "#" + data, out errno))
            {
                return true;
            }
            return false;
        }

        private void fillTimestamp(JsonMessage o)
        {
            o[JsonMessage.FIELD_TIMESTAMP] = Timestamp.GetCurrentTime().ToString();
        }

        public bool send(String id, JsonMessage msg, out BroadcastErrno errno)
        {
            msg[JsonMessage.FIELD_ID] = id;
            return send(msg, out errno);
        }

        public String nextPortId()
        {
            // mIdIndex is static, so every sender in the process draws from one counter and ids
            // keep growing across instances.
            return mIdPrefix + "." + (mIdIndex++);
        }
    }
}
