using System;

namespace DynaimicInterface {
    /// <summary>
    /// 安装完成
    /// </summary>
    public class SucceededEventArgs : EventArgs {
        /// <summary>
        /// Package that finished installing; set only by the constructor.
        /// </summary>
        public string PackageName { get; private set; }

        public SucceededEventArgs(string packageName) {
            this.PackageName = packageName;
        }

    }
}
