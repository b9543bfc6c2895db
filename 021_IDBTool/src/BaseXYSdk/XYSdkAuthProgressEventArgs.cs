/*
 * Event data for one step of the device authorization. It copies the device connect id, the
 * finished flag and the progress value out of an auth callback info, and the base class takes the
 * rest from the same info.
 */
using IDBTool.BaseXYSdk.CallbackInfos;
using Newtonsoft.Json;

namespace IDBTool.BaseXYSdk
{
    public class XYSdkAuthProgressEventArgs : XYSdkBaseEventArgs
    {
        /// <summary>
        /// 设备唯一id
        /// </summary>
        [JsonProperty("deviceConnectId")]
        public string DeviceConnectId { get; private set; }
        /// <summary>
        /// 是否结束
        /// </summary>
        [JsonProperty("isOver")]
        public bool IsOver { get; private set; }
        /// <summary>
        /// 进度
        /// </summary>
        [JsonProperty("sdkProgress")]
        public int SdkProgress { get; private set; }
        public XYSdkAuthProgressEventArgs(XYSdkAuthCallbackInfo info) : base(info)
        {
            DeviceConnectId = info.DeviceConnectId;
            IsOver = info.IsOver;
            SdkProgress = info.SdkProgress;
        }
    }
}
