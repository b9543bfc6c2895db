/*
 * Event data carrying one integer port, read and written through Port. It is 0 until set.
 */
using System;
using System.Runtime.CompilerServices;

namespace MobileBaseLib
{
    /// <summary>
    /// 定义接收到手机启动通知事件的事件类
    /// </summary>
    public class SuccessEventArgs : EventArgs
    {
        private int _port;

        public int Port
        {
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            get { return this._port; }

            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            set { this._port = value; }
        }
    }
}
