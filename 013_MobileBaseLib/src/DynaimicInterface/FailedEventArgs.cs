using System;
using System.Collections.Generic;

namespace DynaimicInterface {
    /// <summary>
    /// Raised when installation fails for one or more packages.
    /// </summary>
    public class FailedEventArgs : EventArgs {
        public List<string> PackageNameList { get; private set; }

        public string Error { get; private set; }

        /// <summary>
        /// Error is optional and stays null when no message is given.
        /// </summary>
        public FailedEventArgs(List<string> packageNameList, string error = null) {
            PackageNameList = packageNameList;
            Error = error;
        }
    }
}
