/*
 * Callback data for installing from a device file, adding only the connection id and the isover
 * flag to its base type.
 */
using Newtonsoft.Json;

namespace IDBTool.BaseXYSdk.CallbackInfos
{
    public class XYSdkInstallAppByDeviceFileCallbackInfo : XYSdkBaseCallbackInfo
    {
        [JsonProperty("deviceconnectId")]
        public string DeviceConnectId { get; set; }

        [JsonProperty("isover")]
        public bool IsOver { get; set; }

    }
}
