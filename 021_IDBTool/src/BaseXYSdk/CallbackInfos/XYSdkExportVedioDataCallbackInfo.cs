/*
 * Extends the base callback payload with the isover flag and one media item's device path, file
 * name, PC path and pid, each bound to its own JSON key.
 */
using Newtonsoft.Json;

namespace IDBTool.BaseXYSdk.CallbackInfos
{
    public class XYSdkExportVedioDataCallbackInfo : XYSdkBaseCallbackInfo
    {
        [JsonProperty("isover")]
        public bool IsOver { get; set; }

        [JsonProperty("mediadevicepath")]
        public string MediaDevicePath { get; set; }

        [JsonProperty("mediafilename")]
        public string MediaFileName { get; set; }

        [JsonProperty("mediamediapcpath")]
        public string MediaPcPath { get; set; }

        [JsonProperty("mediapid")]
        public string MediaPid { get; set; }
    }
}
