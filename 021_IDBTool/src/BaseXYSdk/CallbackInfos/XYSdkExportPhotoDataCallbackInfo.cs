/*
 * Extends the base callback payload with the device connection id, the isover flag and the id,
 * file name, device path and PC path of one photo.
 */
using Newtonsoft.Json;

namespace IDBTool.BaseXYSdk.CallbackInfos
{
    public class XYSdkExportPhotoDataCallbackInfo : XYSdkBaseCallbackInfo
    {

        [JsonProperty("deviceconnectid")]
        public string DeviceConnectid { get; set; }

        /// <summary>
        /// Json.NET leaves this false when the key is missing.
        /// </summary>
        [JsonProperty("isover")]
        public bool IsOver { get; set; }

        [JsonProperty("photophotoid")]
        public string PhotoId { get; set; }

        [JsonProperty("photophotofilename")]
        public string PhotoFileName { get; set; }

        [JsonProperty("photophotodevicepath")]
        public string PhotoDevicePath { get; set; }

        [JsonProperty("photophotopcpath")]
        public string PhotoPCPath { get; set; }
    }
}
