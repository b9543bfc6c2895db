using System;
using System.Windows.Forms;

namespace ClientUtils
{
    /// <summary>
    /// 把窗口句柄包成 IWin32Window，作对话框的父窗口
    /// </summary>
    public class WindowWrapper : IWin32Window
    {
        private IntPtr mHandle;

        public WindowWrapper(IntPtr handle)
        {
            mHandle = handle;
        }

        public IntPtr Handle
        {
            get { return mHandle; }
        }
    }
}
