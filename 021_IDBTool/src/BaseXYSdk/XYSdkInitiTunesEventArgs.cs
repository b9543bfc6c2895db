/*
 * Adds no fields of its own. Handlers get only the base callback type, error codes and parameter
 * string.
 */
using Newtonsoft.Json;

using IDBTool.BaseXYSdk.CallbackInfos;

namespace IDBTool.BaseXYSdk
{
    public class XYSdkInitiTunesEventArgs : XYSdkBaseEventArgs
    {
        public XYSdkInitiTunesEventArgs(XYSdkCallbackInfo info) : base(info)
        {
        }
    }
}
