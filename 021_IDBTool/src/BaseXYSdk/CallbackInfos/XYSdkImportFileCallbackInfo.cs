/*
 * Import-file callback data; Json.NET still fills the private setters because each property
 * carries JsonProperty, so other code gets read-only access.
 */
using Newtonsoft.Json;

namespace IDBTool.BaseXYSdk.CallbackInfos
{
    public class XYSdkImportFileCallbackInfo : XYSdkBaseCallbackInfo
    {
        [JsonProperty(nameof(filedevicepath))]
        public string filedevicepath { get; private set; }
        [JsonProperty(nameof(filepcpath))]
        public string filepcpath { get; private set; }
        [JsonProperty(nameof(isover))]
        public bool isover { get; private set; }

    }
}
