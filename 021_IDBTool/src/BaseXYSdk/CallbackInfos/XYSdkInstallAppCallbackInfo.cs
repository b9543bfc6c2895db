/*
 * Install callback data naming the device, bundle id, ipa path and progress; Json.NET fills the
 * private setters through the JsonProperty attributes.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace IDBTool.BaseXYSdk.CallbackInfos
{
    public class XYSdkInstallAppCallbackInfo : XYSdkBaseCallbackInfo
    {
        [JsonProperty("deviceconnectId")]
        public string DeviceConnectId {get; private set;}
        [JsonProperty("appbundleId")]
        public string AppBundleId {get; private set;}
        [JsonProperty("appipapath")]
        public string AppIpaPath {get; private set;}
        [JsonProperty("isover")]
        public bool IsOver {get; private set;}
        /// <summary>
        /// A missing sdkprogress reads as 0.
        /// </summary>
        [JsonProperty("sdkprogress")]
        public int SdkProgress {get; private set;}

    }
}
