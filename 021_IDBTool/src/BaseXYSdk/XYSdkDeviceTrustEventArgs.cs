/*
 * Event arguments built from the callback info. They add the device connection id to the callback
 * type and error fields that the base constructor copies.
 */
using Newtonsoft.Json;

using IDBTool.BaseXYSdk.CallbackInfos;

namespace IDBTool.BaseXYSdk
{
    public class XYSdkDeviceTrustEventArgs : XYSdkBaseEventArgs
    {
        [JsonProperty("deviceConnectId")] public string DeviceConnectId { get; private set; }

        public XYSdkDeviceTrustEventArgs(XYSdkCallbackInfo info) : base(info)
        {
            this.DeviceConnectId = info.DeviceConnectId;
        }
    }
}
