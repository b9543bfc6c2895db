/*
 * Adds no fields of its own. The event carries only what the base constructor copies from the
 * callback info.
 */
using Newtonsoft.Json;

using IDBTool.BaseXYSdk.CallbackInfos;

namespace IDBTool.BaseXYSdk
{
    public class XYSdkPairedEventArgs : XYSdkBaseEventArgs
    {
        public XYSdkPairedEventArgs(XYSdkCallbackInfo info) : base(info)
        {
        }
    }
}
