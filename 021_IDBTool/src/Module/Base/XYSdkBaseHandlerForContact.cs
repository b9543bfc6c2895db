
/*
 * Abstract base that passes its delegate and timeout unchanged to XYSdkBaseHandler.
 */
namespace IDBTool.Module.Base
{
    internal abstract class XYSdkBaseHandlerForContact : XYSdkBaseHandler
    {
        /// <summary>
        /// Static, so all derived handlers share this one lock object.
        /// </summary>
        protected static readonly object sHandleLock = new object();

        public XYSdkBaseHandlerForContact(XYSdkApiDelegate method, int timeout) : base(method, timeout)
        {
        }
    }
}
