/*
 * Event arguments that add the device connection id from the callback info to the shared fields
 * the base constructor has already copied.
 */
using Newtonsoft.Json;

using IDBTool.BaseXYSdk.CallbackInfos;

namespace IDBTool.BaseXYSdk
{
    public class XYSdkDeviceConnectStartEventArgs : XYSdkBaseEventArgs
    {
        [JsonProperty("deviceConnectId")] public string DeviceConnectId { get; private set; }

        public XYSdkDeviceConnectStartEventArgs(XYSdkCallbackInfo info) : base(info)
        {
            this.DeviceConnectId = info.DeviceConnectId;
        }
    }
}
