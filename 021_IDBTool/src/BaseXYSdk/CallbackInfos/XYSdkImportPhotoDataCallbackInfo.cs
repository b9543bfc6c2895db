/*
 * Adds only the isover flag, false when absent, to the base callback payload.
 */
using Newtonsoft.Json;

namespace IDBTool.BaseXYSdk.CallbackInfos
{
    public class XYSdkImportPhotoDataCallbackInfo : XYSdkBaseCallbackInfo
    {

        [JsonProperty("isover")]
        public bool IsOver { get; set; }
    }
}
