/*
 * Event arguments for an app install step. They copy the connection id, bundle id, package path
 * and completion flag, then map the progress of two callback types onto one shared scale.
 */
using Newtonsoft.Json;
using IDBTool.BaseXYSdk.CallbackInfos;

namespace IDBTool.BaseXYSdk
{
    public class XYSdkInstallAppProgressEventArgs : XYSdkBaseEventArgs
    {
        [JsonProperty("deviceConnectId")] public string DeviceConnectId { get; private set; }
        [JsonProperty("appBundleId")] public string AppBundleId { get; private set; }
        [JsonProperty("appIpaPath")] public string AppIpaPath { get; private set; }
        [JsonProperty("isOver")] public bool IsOver { get; private set; }
        [JsonProperty("sdkProgress")] public int SdkProgress { get; private set; }

        public XYSdkInstallAppProgressEventArgs(XYSdkInstallAppCallbackInfo info) : base(info)
        {
            DeviceConnectId = info.DeviceConnectId;
            AppBundleId = info.AppBundleId;
            AppIpaPath = info.AppIpaPath;
            IsOver = info.IsOver;

            // A raw progress of 0 to 100 lands in 0 to 50 under 518 and in 50 to 100 under 519.
            // For example, a raw 61 becomes 30 under 518 (integer division) and 80 under 519. Type
            // 516 sets 100. Any other type leaves SdkProgress at 0.
            switch (info.CallbackType)
            {
                case 518:
                    SdkProgress = info.SdkProgress / 2;
                    break;

                case 519:
                    SdkProgress = info.SdkProgress / 2 + 50;
                    break;

                case 516:
                    SdkProgress = 100;
                    break;
            }
        }
    }
}
