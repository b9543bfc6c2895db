/*
 * Holds one key/value email entry from JSON and turns its key into a Chinese display label through
 * a static switch.
 */
using Newtonsoft.Json;

namespace IDBTool.BaseXYSdk.CallbackInfos
{
    public class XYSdkEmail
    {
        [JsonProperty("key")]
        public string Key { get; set; }

        [JsonProperty("value")]
        public string Value { get; set; }


        public static string ConvertEmailTypeFromKey(string key)
        {
            // Only exact, case-sensitive keys are mapped; any other value, including null, is
            // returned as given.
            switch (key)
            {
                case "home":
                    return "住宅";
                case "work":
                    return "工作";
                case "iCloud":
                    return "iCloud";
                case "other":
                    return "其他";
                default:
                    return key;
            }
        }
    }
}
