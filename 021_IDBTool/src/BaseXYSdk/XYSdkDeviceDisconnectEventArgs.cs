/*
 * Event arguments that add only the device connection id to the shared callback fields, so a
 * handler can tell which connection the event concerns.
 */
using Newtonsoft.Json;

using IDBTool.BaseXYSdk.CallbackInfos;

namespace IDBTool.BaseXYSdk
{
    public class XYSdkDeviceDisconnectEventArgs : XYSdkBaseEventArgs
    {
        [JsonProperty("deviceConnectId")] public string DeviceConnectId { get; private set; }

        public XYSdkDeviceDisconnectEventArgs(XYSdkCallbackInfo info) : base(info)
        {
            this.DeviceConnectId = info.DeviceConnectId;
        }
    }
}
