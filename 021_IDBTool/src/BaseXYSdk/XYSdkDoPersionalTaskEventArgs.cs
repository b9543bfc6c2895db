/*
 * Event arguments that copy the connection id, the completion flag and the progress value from the
 * task callback info, on top of the shared base fields.
 */
using Newtonsoft.Json;
using IDBTool.BaseXYSdk.CallbackInfos;

namespace IDBTool.BaseXYSdk
{
    public class XYSdkDoPersionalTaskEventArgs : XYSdkBaseEventArgs
    {
        [JsonProperty("deviceConnectId")] public string DeviceConnectId { get; private set; }
        [JsonProperty("isOver")] public bool IsOver { get; private set; }
        [JsonProperty("sdkProgress")] public int SdkProgress { get; private set; }

        public XYSdkDoPersionalTaskEventArgs(XYSdkDoPersionalTaskCallbackInfo info) : base(info)
        {
            DeviceConnectId = info.DeviceConnectId;
            IsOver = info.IsOver;
            // The progress is passed through unscaled, unlike the install progress arguments,
            // which rescale theirs.
            SdkProgress = info.SdkProgress;
        }
    }
}
