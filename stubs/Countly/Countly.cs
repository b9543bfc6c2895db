// Stand-in for CountlySDK, the analytics SDK (not served): the members the client calls. Recorded
// events are kept in memory, one entry per call in the order recorded, each with its key and segmentation,
// and are not sent anywhere.
using System.Collections;
using System.Collections.Generic;

namespace CountlySDK
{
    /// <summary>The event keys the client records.</summary>
    public enum CountlyEventEnum
    {
        ConnectSucceeded,
        ConnectFailed,
        UserLogin,
        install_task_add,
        install_task_success,
        install_task_failed,
        resDownError
    }

    /// <summary>The kinds of phone an event is about.</summary>
    public enum PhoneTypeEnum
    {
        Android
    }

    /// <summary>Key-value details of one event.</summary>
    public class Segmentation : IEnumerable
    {
        private readonly Dictionary<string, string> mValues = new Dictionary<string, string>();

        public void Add(string key, string value)
        {
            mValues[key ?? string.Empty] = value;
        }

        public IEnumerator GetEnumerator()
        {
            return mValues.GetEnumerator();
        }
    }

    public static class Countly
    {
        private static readonly object sLock = new object();
        private static readonly List<KeyValuePair<string, Segmentation>> sEvents = new List<KeyValuePair<string, Segmentation>>();

        /// <summary>The client version sent with the events.</summary>
        public static string AppVersion { get; set; }

        /// <summary>The server and app key of the open session; null while none is open.</summary>
        private static string[] sSession;

        public static void StartSession()
        {
            StartSession(null, null);
        }

        public static void StartSession(string serverUrl, string appKey)
        {
            lock (sLock)
            {
                sSession = new string[] { serverUrl, appKey };
            }
        }

        public static void EndSession()
        {
            lock (sLock)
            {
                sSession = null;
            }
        }

        /// <summary>Queues one occurrence of the event.</summary>
        public static void RecordEvent(string key, Segmentation segmentation, bool sendNow)
        {
            lock (sLock)
            {
                sEvents.Add(new KeyValuePair<string, Segmentation>(key, segmentation));
            }
        }
    }
}
