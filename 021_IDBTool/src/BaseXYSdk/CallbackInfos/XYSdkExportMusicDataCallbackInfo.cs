/*
 * Maps the media fields and the completion flag of a JSON callback payload onto properties, added
 * to the fields inherited from XYSdkBaseCallbackInfo.
 */
using Newtonsoft.Json;

namespace IDBTool.BaseXYSdk.CallbackInfos
{
    public class XYSdkExportMusicDataCallbackInfo : XYSdkBaseCallbackInfo
    {

        [JsonProperty("isover")] public bool IsOver { get; set; }
        [JsonProperty("mediadevicepath")] public string MediaDevicePath { get; set; }
        [JsonProperty("mediafilename")] public string MediaFileName { get; set; }
        /// <summary>
        /// The key repeats the word media, and it must match the payload text exactly.
        /// </summary>
        [JsonProperty("mediamediapcpath")] public string MediaPcPath { get; set; }
        [JsonProperty("mediapid")] public string MediaPid { get; set; }
    }
}
