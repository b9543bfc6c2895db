/*
 * Moves one file to a new path on a background worker while a small borderless dialog shows a
 * waiting message. startAndShowDialog starts the worker and then blocks in ShowDialog. The worker
 * moves the file only when the source exists and the destination does not, creating the
 * destination folder first if needed. Its completion closes the dialog.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;

namespace ResourceHelperUtil {
    public partial class MoveOneResourceForm : Form {
        private string oldResourcePath;
        private string newResourcePath;

        public MoveOneResourceForm(string oldResourcePath, string newResourcePath) {
            InitializeComponent();
            this.oldResourcePath = oldResourcePath;
            this.newResourcePath = newResourcePath;
        }

        /// <summary>
        /// 开始移动并显示窗口
        /// </summary>
        public void startAndShowDialog() {
            // Cancel is preset so the caller sees Cancel unless the move below succeeds; a skipped
            // or thrown move leaves it unchanged.
            DialogResult = DialogResult.Cancel;
            moveWorker.RunWorkerAsync();
            ShowDialog();
        }

        private void moveWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e) {
            Close();
        }

        private void moveWorker_DoWork(object sender, DoWorkEventArgs e) {
            try {
                // An existing destination is never overwritten; in that case nothing moves and the
                // result stays Cancel.
                if (File.Exists(oldResourcePath) && !File.Exists(newResourcePath)) {
                    string dstDir = Path.GetDirectoryName(newResourcePath);
                    if (!Directory.Exists(dstDir)) {
                        Directory.CreateDirectory(dstDir);
                    }
                    File.Move(oldResourcePath, newResourcePath);
                    this.DialogResult = DialogResult.OK;
                }
            } catch {

            }
        }

    }
}
