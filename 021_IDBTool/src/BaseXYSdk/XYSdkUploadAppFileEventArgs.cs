/*
 * Event arguments built from the upload callback info. They copy the bundle id, OS version, both
 * package paths, connection id and completion flag. The setters are public, so a handler can
 * change these values after construction, unlike the private setters of the connection and
 * transfer arguments.
 */
using Newtonsoft.Json;
using IDBTool.BaseXYSdk.CallbackInfos;

namespace IDBTool.BaseXYSdk
{
    public class XYSdkUploadAppFileEventArgs : XYSdkBaseEventArgs
    {
        [JsonProperty("appbundleid")]
        public string AppBundleId { get; set; }

        [JsonProperty("appiosversion")]
        public string AppIosVersion { get; set; }

        [JsonProperty("appipadevicepath")]
        public string AppIpaDevicePath { get; set; }

        [JsonProperty("appipapath")]
        public string AppIpaPath { get; set; }

        /// <summary>
        /// The key spells the connection id in lower case, unlike the deviceConnectId key used by
        /// the connection event args.
        /// </summary>
        [JsonProperty("deviceconnectid")]
        public string DeviceConnectid { get; set; }

        [JsonProperty("isover")]
        public bool IsOver { get; set; }

        public XYSdkUploadAppFileEventArgs(XYSdkUploadAppFileCallbackInfo info) : base(info)
        {
            AppBundleId = info.AppBundleId;
            AppIosVersion = info.AppIosVersion;
            AppIpaDevicePath = info.AppIpaDevicePath;
            AppIpaPath = info.AppIpaPath;
            DeviceConnectid = info.DeviceConnectid;
            IsOver = info.IsOver;
        }
    }
}
