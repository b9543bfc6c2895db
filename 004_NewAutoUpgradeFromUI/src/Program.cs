using System;
using System.Windows.Forms;

namespace NewAutoUpgrade.FromUI {
    static class Program {
        /// <summary>
        /// The upgrader's window, with the UpgradeManager whose progress it shows on its page.
        /// </summary>
        [STAThread]
        static void Main() {
            var form = new MainForm2();
            var upgradeManager = new UpgradeManager();
            upgradeManager.UpgradeProgress += form.ShowUpgradeProgress;
            upgradeManager.DownloadUpgradeFinished += form.ShowDownloadUpgradeFinished;
            upgradeManager.DownloadUpgradeFailed += form.ShowDownloadUpgradeFailed;
            upgradeManager.DownloadConfigFailed += form.ShowDownloadConfigFailed;
            form.mUpgradeManager = upgradeManager;
            Application.Run(form);
        }
    }
}
