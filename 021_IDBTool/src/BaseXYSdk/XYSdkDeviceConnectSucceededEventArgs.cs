/*
 * Event arguments that describe a connected device. The base constructor copies the shared
 * callback fields, then this constructor copies the connection id and fifteen device properties
 * one by one from the callback info. Every property has a private setter, so the values are fixed
 * once the object is built and handlers can only read them. The JsonProperty keys set the names
 * used if the arguments are serialized with Newtonsoft.Json.
 */
using Newtonsoft.Json;

using IDBTool.BaseXYSdk.CallbackInfos;

namespace IDBTool.BaseXYSdk
{
    public class XYSdkDeviceConnectSucceededEventArgs : XYSdkBaseEventArgs
    {
        [JsonProperty("deviceConnectId")] public string DeviceConnectId { get; private set; }

        /// <summary>
        /// Battery is kept as the string the callback supplied, so code that needs a number must
        /// parse it.
        /// </summary>
        [JsonProperty("deviceBattery")] public string DeviceBattery { get; private set; }
        [JsonProperty("deviceColor")] public string DeviceColor { get; private set; }
        [JsonProperty("deviceFiremareVersion")] public string DeviceFiremareVersion { get; private set; }
        [JsonProperty("deviceId")] public string DeviceId { get; private set; }
        /// <summary>
        /// DeviceJailBreak and DevicePwd are the only booleans here. Every other device field is a
        /// string copied verbatim.
        /// </summary>
        [JsonProperty("deviceJailBreak")] public bool DeviceJailBreak { get; private set; }
        [JsonProperty("deviceName")] public string DeviceName { get; private set; }
        [JsonProperty("devicePhoneNum")] public string DevicePhoneNum { get; private set; }
        [JsonProperty("devicePwd")] public bool DevicePwd { get; private set; }
        [JsonProperty("deviceRegionInfo")] public string DeviceRegionInfo { get; private set; }
        [JsonProperty("deviceSerialNum")] public string DeviceSerialNum { get; private set; }
        [JsonProperty("deviceShortShowType")] public string DeviceShortShowType { get; private set; }
        [JsonProperty("deviceShowType")] public string DeviceShowType { get; private set; }
        [JsonProperty("deviceState")] public string DeviceState { get; private set; }
        [JsonProperty("deviceType")] public string DeviceType { get; private set; }
        [JsonProperty("deviceVersion")] public string DeviceVersion { get; private set; }

        /// <summary>
        /// To add a device property, add both the property and its assignment here. A property left
        /// without an assignment stays null or false, and no error is raised.
        /// </summary>
        public XYSdkDeviceConnectSucceededEventArgs(XYSdkCallbackInfo info) : base(info)
        {
            this.DeviceConnectId = info.DeviceConnectId;

            this.DeviceBattery = info.DeviceBattery;
            this.DeviceColor = info.DeviceColor;
            this.DeviceFiremareVersion = info.DeviceFiremareVersion;
            this.DeviceId = info.DeviceId;
            this.DeviceJailBreak = info.DeviceJailBreak;
            this.DeviceName = info.DeviceName;
            this.DevicePhoneNum = info.DevicePhoneNum;
            this.DevicePwd = info.DevicePwd;
            this.DeviceRegionInfo = info.DeviceRegionInfo;
            this.DeviceSerialNum = info.DeviceSerialNum;
            this.DeviceShortShowType = info.DeviceShortShowType;
            this.DeviceShowType = info.DeviceShowType;
            this.DeviceState = info.DeviceState;
            this.DeviceType = info.DeviceType;
            this.DeviceVersion = info.DeviceVersion;
        }
    }
}
