/*
 * Event arguments that report upload progress. They copy the bundle id, package path, connection
 * id, completion flag and raw progress value from the upload callback info, alongside the shared
 * base fields.
 */
using Newtonsoft.Json;
using IDBTool.BaseXYSdk.CallbackInfos;

namespace IDBTool.BaseXYSdk
{
    public class XYSdkUploadAppFileForProgressEventArgs : XYSdkBaseEventArgs
    {
        [JsonProperty("appbundleid")]
        public string AppBundleId { get; set; }

        [JsonProperty("appipapath")]
        public string AppIpaPath { get; set; }

        [JsonProperty("deviceconnectid")]
        public string DeviceConnectid { get; set; }

        [JsonProperty("isover")]
        public bool IsOver { get; set; }

        [JsonProperty("sdkprogress")]
        public int SdkProgress { get; set; }

        public XYSdkUploadAppFileForProgressEventArgs(XYSdkUploadAppFileCallbackInfo info) : base(info)
        {
            AppBundleId = info.AppBundleId;
            AppIpaPath = info.AppIpaPath;
            DeviceConnectid = info.DeviceConnectid;
            IsOver = info.IsOver;
            // The progress is stored unscaled, so its range is whatever the callback supplies. The
            // install arguments instead split theirs into two halves.
            SdkProgress = info.SdkProgress;
        }
    }
}
