/*
 * Extends the base callback payload with the device connection id, the isover flag and a photo's
 * id, device path and PC path, without the file name that the export payload carries.
 */
using Newtonsoft.Json;

namespace IDBTool.BaseXYSdk.CallbackInfos
{
    public class XYSdkGetPhotoIconDataCallbackInfo : XYSdkBaseCallbackInfo
    {

        [JsonProperty("deviceconnectid")]
        public string DeviceConnectid { get; set; }

        [JsonProperty("isover")]
        public bool IsOver { get; set; }

        [JsonProperty("photophotoid")]
        public string PhotoId { get; set; }

        [JsonProperty("photophotodevicepath")]
        public string PhotoDevicePath { get; set; }

        [JsonProperty("photophotopcpath")]
        public string PhotoPCPath { get; set; }
    }
}
