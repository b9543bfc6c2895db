/*
 * Event arguments built from the import callback info. They carry the file's device path, its PC
 * path and whether the transfer has finished, next to the base callback fields.
 */
using Newtonsoft.Json;

using IDBTool.BaseXYSdk.CallbackInfos;

namespace IDBTool.BaseXYSdk
{
    public class XYSdkImportFileProgressEventArgs : XYSdkBaseEventArgs
    {
        [JsonProperty("filedevicepath")]
        public string filedevicepath { get; private set; }
        [JsonProperty("filepcpath")]
        public string filepcpath { get; private set; }
        /// <summary>
        /// The isover flag is copied as given; these arguments carry no progress number.
        /// </summary>
        [JsonProperty("isover")]
        public bool isover { get; private set; }

        public XYSdkImportFileProgressEventArgs(XYSdkImportFileCallbackInfo importFileCallbackInfo) : base(importFileCallbackInfo)
        {
            this.filedevicepath = importFileCallbackInfo.filedevicepath;
            this.filepcpath = importFileCallbackInfo.filepcpath;
            this.isover = importFileCallbackInfo.isover;
        }
    }
}
