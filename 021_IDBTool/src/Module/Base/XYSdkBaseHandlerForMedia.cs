
/*
 * Abstract base that accepts either delegate type and forwards it, with the timeout, to
 * XYSdkBaseHandler.
 */
namespace IDBTool.Module.Base
{
    internal abstract class XYSdkBaseHandlerForMedia : XYSdkBaseHandler
    {
        /// <summary>
        /// Static, so all derived handlers share one lock object, distinct from the other base
        /// classes' locks.
        /// </summary>
        protected static readonly object sHandlerLock = new object();

        public XYSdkBaseHandlerForMedia(XYSdkApiDelegate method, int timeout) : base(method, timeout)
        {
        }

        public XYSdkBaseHandlerForMedia(XYSdkApiDelegate2 method, int timeout) : base(method, timeout)
        {
        }
    }
}
