/*
 * Runs one asynchronous SDK call as a blocking call. Handle passes UTF-8 JSON and the native
 * callback delegates to the SDK function, then blocks until callbacks arrive. Each callback's text
 * is read from native memory and given to the subclass's HandleCallback, which returns an error
 * code and says whether the operation is finished. Two events coordinate this: the first callback
 * of either kind ends the timed wait, and a finishing callback releases the final wait. Reset
 * releases a blocked Handle.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using IDBTool.API;

namespace IDBTool.Module.Base
{
    /// <summary>
    /// XYSdk的基础处理器
    /// </summary>
    internal abstract class XYSdkBaseHandler
    {
        #region 成员
        /// <summary>
        /// Api方法
        /// </summary>
        private XYSdkApiDelegate mMethod;
        /// <summary>
        /// Used only when mMethod is null; this variant also takes the progress callback.
        /// </summary>
        private XYSdkApiDelegate2 mMethod2;
        /// <summary>
        /// 超时时间
        /// </summary>
        private int mTimeout;
        /// <summary>
        /// 回调代理保留引用，防止被回收
        /// </summary>
        private XYSdkApi.DevCallbackMsgDelegate mCallbackDelegate;
        /// <summary>
        /// 进度回调
        /// </summary>
        private XYSdkApi.DevCallbackMsgDelegate mProgressCallbackDelegate;
        /// <summary>
        /// 错误码
        /// </summary>
        private int mErrorCode;
        /// <summary>
        /// Set by the first callback of either kind; Handle waits on it for at most mTimeout.
        /// </summary>
        private ManualResetEvent mXYSdkBaseTimeoutWait = new ManualResetEvent(false);
        /// <summary>
        /// Set once HandleCallback reports the operation finished; after the first callback, Handle
        /// waits on it with no time limit.
        /// </summary>
        private ManualResetEvent mXYSdkBaseWait = new ManualResetEvent(false);
        #endregion

        #region 构造&析构
        public XYSdkBaseHandler()
        {
            mCallbackDelegate = new XYSdkApi.DevCallbackMsgDelegate(callback);
            mProgressCallbackDelegate = new XYSdkApi.DevCallbackMsgDelegate(progressCallback);
        }
        public XYSdkBaseHandler(XYSdkApiDelegate method, int timeout) : this()
        {
            mMethod = method;
            // The timeout is given in seconds and stored in milliseconds, e.g. 30 becomes 30000.
            mTimeout = timeout * 1000;
        }
        public XYSdkBaseHandler(XYSdkApiDelegate2 method, int timeout) : this()
        {
            mMethod2 = method;
            mTimeout = timeout * 1000;
        }
        #endregion

        #region 处理
        /// <summary>
        /// 处理
        /// </summary>
        /// <param name="json">入参</param>
        /// <returns></returns>
        protected virtual int Handle(string json)
        {
            int retValue = -1;
            // A null json is passed as a null buffer with length 0.
            byte[] pJson = null;
            int dwLen = 0;
            if (json != null)
            {
                pJson = Encoding.UTF8.GetBytes(json);
                dwLen = pJson.Length;
            }
            try
            {
                mXYSdkBaseTimeoutWait.Reset();
                mXYSdkBaseWait.Reset();
                if (mMethod != null)
                {
                    retValue = mMethod(pJson, dwLen, null, 0, mCallbackDelegate);
                }
                else
                {
                    retValue = mMethod2(pJson, dwLen, null, 0, mCallbackDelegate, mProgressCallbackDelegate);
                }
                // A nonzero return means the SDK did not start the operation, so that code is
                // returned without waiting.
                if (retValue == 0)
                {
                    if (mXYSdkBaseTimeoutWait.WaitOne(mTimeout))
                    {
                        mXYSdkBaseWait.WaitOne();
                        // The result is the code the last HandleCallback returned, not the call's
                        // immediate return value.
                        retValue = mErrorCode;
                    }
                    else
                    {
                        Logger.Logger.GetLogger(this).Error("执行XY Api超时");
                        retValue = -1;
                    }
                }
            }
            finally
            {
                // Both events are set on every exit, including timeouts and exceptions; the next
                // Handle resets them before its call.
                mXYSdkBaseTimeoutWait.Set();
                mXYSdkBaseWait.Set();
            }
            return retValue;
        }

        public virtual void Reset()
        {
            mXYSdkBaseTimeoutWait.Set();
            mXYSdkBaseWait.Set();
        }
        #endregion

        #region 处理回调
        private int callback(IntPtr szIn, int nLength, int n)
        {
            mXYSdkBaseTimeoutWait.Set();

            // An empty or null buffer counts as error -1 and does not set the finish event, so
            // Handle keeps waiting for a later finishing callback.
            if (szIn == IntPtr.Zero || nLength <= 0)
            {
                mErrorCode = -1;
                return mErrorCode;
            }
            string value= readUtf8PtrToString(szIn);
            bool isFinished = false;
            mErrorCode = HandleCallback(value, ref isFinished);
            if (isFinished)
            {
                mXYSdkBaseWait.Set();
            }
            return mErrorCode;
        }

        protected abstract int HandleCallback(string value, ref bool isFinished);
        #endregion

        #region 处理进度回调
        private int progressCallback(IntPtr szIn, int nLength, int n)
        {
            // A progress callback also counts as activity for the timeout, but it never finishes
            // the operation.
            mXYSdkBaseTimeoutWait.Set();

            if (szIn == IntPtr.Zero || nLength <= 0)
            {
                return -1;
            }
            string value = readUtf8PtrToString(szIn);
            return HandleProgressCallback(value);
        }

        protected virtual int HandleProgressCallback(string value)
        {
            return 0;
        }
        #endregion
        internal static string readUtf8PtrToString(IntPtr ptr)
        {
            // The SDK's buffer is NUL-terminated UTF-8; it is read up to the terminator.
            int nLen = 0;
            // Only the terminating zero byte bounds the read; nLength is used just to reject empty
            // buffers.
            while (Marshal.ReadByte(ptr, nLen) != 0)
                nLen++;
            if (nLen != 0)
            {
                byte[] buffer = new byte[nLen];
                Marshal.Copy(ptr, buffer, 0, nLen);
                return Encoding.UTF8.GetString(buffer);
            }
            else
            {
                Logger.Logger.GetLogger("XYSdkBaseHandler").Info("XYSdk没返回数据？？？");
            }
            return "";
        }
        protected static long Localtime_sTotalMillisecondsTimestamp(long localtime_s)
        {
            return Tools.Timestamp.Localtime_sTotalMillisecondsTimestamp(localtime_s);
        }
    }
}
