/*
 * Holds one key/value phone-number entry read from JSON, and maps an entry's key to a Chinese
 * display label through a static lookup that needs no instance.
 */
using Newtonsoft.Json;

namespace IDBTool.BaseXYSdk.CallbackInfos
{
    public class XYSdPhoneNumInfo
    {
        [JsonProperty("key")]
        public string Key { get; set; }

        [JsonProperty("value")]
        public string Value { get; set; }


        public static string ConvertPhoneNumTypeFromKey(string key)
        {
            // Matching is exact and case-sensitive, so "Mobile" or "homefax" falls to the default
            // and comes back unchanged; "iPhone" maps to itself, and a null key also returns null.
            switch (key)
            {
                case "main":
                    return "主要";
                case "home":
                    return "住宅";
                case "work":
                    return "工作";
                case "iPhone":
                    return "iPhone";
                case "mobile":
                    return "移动";
                case "home fax":
                    return "住宅传真";
                case "work fax":
                    return "工作传真";
                case "pager":
                    return "传呼";
                case "other":
                    return "其他";
                default:
                    return key;
            }
        }
    }
}
