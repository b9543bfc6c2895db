/*
 * IDFA callback data tied to a device connection id; a missing isover key reads as false.
 */
using Newtonsoft.Json;

namespace IDBTool.BaseXYSdk.CallbackInfos
{
    public class XYSdkGetDeviceIdfaCallbackInfo : XYSdkBaseCallbackInfo
    {
        [JsonProperty("deviceconnectId")]
        public string DeviceConnectId { get; set; }
        [JsonProperty("isover")]
        public bool IsOver { get; set; }
        [JsonProperty("idfa")]
        public string IDFA { get; set; }

    }
}
