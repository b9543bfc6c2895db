using System.Collections.Generic;

namespace MessagePortLib
{
    /// <summary>The settings of the message port, read by key through getValue.</summary>
    public static class ConfigInfo
    {
        /// <summary>Whether build checks that the phone's agent answers before handing out a port.</summary>
        public const string IS_ACTIVE_TEST_NEED = "IS_ACTIVE_TEST_NEED";

        /// <summary>Whether each message received is written to the log.</summary>
        public const string PRINT_MESSAGE = "PRINT_MESSAGE";

        /// <summary>The message type of the active test.</summary>
        public static readonly object ACTIVE_TEST_FILTER = "ActiveTest";

        /// <summary>The reason sent to the phone when a port id has no listener.</summary>
        public const string NOBODY_WANTED_ANY_MORE = "NobodyWantedAnyMore";

        private static readonly Dictionary<string, object> values = new Dictionary<string, object>
        {
            { IS_ACTIVE_TEST_NEED, true },
            { PRINT_MESSAGE, true },
        };

        public static T getValue<T>(string key)
        {
            return (T)values[key];
        }
    }
}
