
/*
 * Abstract base that passes its delegate and timeout unchanged to XYSdkBaseHandler.
 */
namespace IDBTool.Module.Base
{
    internal abstract class XYSdkBaseHandlerForPhoto : XYSdkBaseHandler
    {
        /// <summary>
        /// Static, so all derived handlers share this one lock object.
        /// </summary>
        protected static readonly object sHandlerLock = new object();

        public XYSdkBaseHandlerForPhoto(XYSdkApiDelegate method, int timeout) : base(method, timeout)
        {
        }
    }
}
