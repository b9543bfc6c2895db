
/*
 * Abstract base that passes its delegate and timeout unchanged to XYSdkBaseHandler.
 */
namespace IDBTool.Module.Base
{
    internal abstract class XYSdkBaseHandlerForAppRelative : XYSdkBaseHandler
    {
        /// <summary>
        /// Static, so every handler derived from this class shares one lock object.
        /// </summary>
        protected static readonly object sAppRelativeHandleLock = new object();

        public XYSdkBaseHandlerForAppRelative(XYSdkApiDelegate method, int timeout) : base(method, timeout)
        {
        }
    }
}
