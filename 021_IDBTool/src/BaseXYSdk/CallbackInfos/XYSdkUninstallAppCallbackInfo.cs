/*
 * Uninstall callback data whose keys are all lowercase, including deviceconnectid; on reading,
 * Json.NET also accepts other casings.
 */
using Newtonsoft.Json;

namespace IDBTool.BaseXYSdk.CallbackInfos
{
    public class XYSdkUninstallAppCallbackInfo : XYSdkBaseCallbackInfo
    {
        [JsonProperty("appbundleid")]
        public string AppBundleId { get; set; }

        [JsonProperty("deviceconnectid")]
        public string DeviceConnectId { get; set; }

        [JsonProperty("isover")]
        public bool IsOver { get; set; }

    }
}
