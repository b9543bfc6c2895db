/*
 * Base class for the SDK event arguments. It copies the callback type, both error codes and the
 * parameter string out of a parsed callback info object, so handlers get them without the raw
 * payload.
 */
using Newtonsoft.Json;
using System;

using IDBTool.BaseXYSdk.CallbackInfos;

namespace IDBTool.BaseXYSdk
{
    public class XYSdkBaseEventArgs : EventArgs
    {
        [JsonProperty("callbackType")] public int CallbackType { get; private set; }
        [JsonProperty("sdkErrCode")] public int SdkErrCode { get; private set; }
        [JsonProperty("sdkExtErrCode")] public int SdkExtErrCode { get; private set; }
        [JsonProperty("sdkParamData")] public string SdkParamData { get; set; }

        /// <summary>
        /// A null info throws NullReferenceException on the first read. Each derived event args
        /// class shown passes its info through here first.
        /// </summary>
        public XYSdkBaseEventArgs(XYSdkBaseCallbackInfo info)
        {
            this.CallbackType = info.CallbackType;
            this.SdkErrCode = info.SdkErrCode;
            this.SdkExtErrCode = info.SdkExtErrCode;
            this.SdkParamData = info.SdkParamData;
        }
    }
}
