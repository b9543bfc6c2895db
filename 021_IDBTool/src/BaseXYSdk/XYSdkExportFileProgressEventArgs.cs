/*
 * Event arguments for a single file transfer step. They copy the device path, the PC path and the
 * completion flag from the export callback info, on top of the shared base fields.
 */
using Newtonsoft.Json;

using IDBTool.BaseXYSdk.CallbackInfos;

namespace IDBTool.BaseXYSdk
{
    public class XYSdkExportFileProgressEventArgs : XYSdkBaseEventArgs
    {
        [JsonProperty("filedevicepath")]
        public string filedevicepath { get; private set; }
        [JsonProperty("filepcpath")]
        public string filepcpath { get; private set; }
        [JsonProperty("isover")]
        public bool isover { get; private set; }

        public XYSdkExportFileProgressEventArgs(XYSdkExportFileCallbackInfo exportFileCallbackInfo) : base(exportFileCallbackInfo)
        {
            this.filedevicepath = exportFileCallbackInfo.filedevicepath;
            this.filepcpath = exportFileCallbackInfo.filepcpath;
            this.isover = exportFileCallbackInfo.isover;
        }
    }
}
