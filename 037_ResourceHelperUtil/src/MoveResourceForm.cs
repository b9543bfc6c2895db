/*
 * Works through a ResourceMoveTask on a background worker, moving file items to their destinations
 * and deleting directory items, while a dialog shows progress, estimated time left and speed. The
 * worker writes the current item, its relative path and the running byte total into fields. The UI
 * thread reads them back in ProgressChanged. Closing the form without an OK result asks the worker
 * to stop, and it checks for that before each item. Items that throw are passed to
 * MoveResourceErrorEvent and the loop carries on with the next one.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.IO;

namespace ResourceHelperUtil {
    public partial class MoveResourceForm : Form {
        /// <summary>
        /// Raised from the worker thread, not the UI thread, with the item whose move or delete
        /// threw.
        /// </summary>
        public delegate void MoveResourceErrorHandler(ResourceMoveTaskItem item);
        public event MoveResourceErrorHandler MoveResourceErrorEvent;

        private ResourceMoveTask task;
        private string srcPath;
        private string dstPath;
        /// <summary>
        /// Minimum milliseconds between speed and percentage updates; file items finished sooner
        /// than this after the last update only add to the totals.
        /// </summary>
        private long reportInterval;
        /// <summary>
        /// Starting speed estimate in bytes per second, used for the time-left estimate until
        /// enough updates have blended in measured speed.
        /// </summary>
        Double moveSpeed = 20 * 1024 * 1024;//默认20MB/s

        private ResourceMoveTaskItem currentFile;
        private string currentFileRelativePath;
        /// <summary>
        /// Bytes of file items already handled, including skipped and failed ones, since it is
        /// added before the move is tried; it drives the percentage and the remaining byte count.
        /// </summary>
        private long already;

        

        public MoveResourceForm(ResourceMoveTask task,string srcPath,string dstPath,long reportInterval) {
            // The form starts fully transparent and is only made visible once the first file item
            // is reached, so a task of directory deletions alone never shows it.
            this.Opacity = 0;
            InitializeComponent();
            this.task = task;
            this.srcPath = srcPath;
            this.dstPath = dstPath;
            this.reportInterval = reportInterval;
        }

        /// <summary>
        /// 设置取消按钮是否可用
        /// </summary>
        public bool EnableCancel {
            set { cancel.Enabled = value; }
        }

        /// <summary>
        /// 开始移动并显示窗口
        /// </summary>
        public void startAndShowDialog() {
            DialogResult = DialogResult.Cancel;
            // A window handle must exist before the worker starts, because the worker calls Invoke
            // to change Opacity and Invoke needs a handle.
            if (!IsHandleCreated)
                CreateHandle();
            moveResourceWorker.RunWorkerAsync();
            ShowDialog();
        }

        private void moveResourceWorker_DoWork(object sender, DoWorkEventArgs e) {
            // Each file item's SrcPath is expected to begin with srcPath; its length is cut off to
            // get the path shown in the label.
            int srcPathLen = srcPath.Length;

            // calcPart1 counts only bytes actually moved; reportPart1 is its value at the last
            // speed update, so their difference is the bytes moved since then.
            long calcPart1 = 0;
            long reportPart1 = 0;
            long currentFileSize = 0;

            int taskIndex = 0;

            DateTime lastTime = DateTime.Now;

            ResourceMoveTaskFileItem fileItem = null;

            // Cancellation is only checked between items, so a move already in progress always
            // finishes.
            while (!moveResourceWorker.CancellationPending && taskIndex < task.ResourceList.Count) {

                currentFile = task.ResourceList[taskIndex++];

                if (currentFile is ResourceMoveTaskFileItem) {
                    fileItem = (ResourceMoveTaskFileItem)currentFile;
                    currentFileRelativePath = fileItem.SrcPath.Substring(srcPathLen);
                } else if (currentFile is ResourceMoveTaskDirItem) {
                    currentFileRelativePath = ((ResourceMoveTaskDirItem)currentFile).RemainPath;
                }
                try {
                    // A zero percentage only refreshes the current-file label; the handler skips
                    // the bar, time and speed for it.
                    moveResourceWorker.ReportProgress(0);
                    if (currentFile is ResourceMoveTaskDirItem)
                        Directory.Delete(((ResourceMoveTaskDirItem)currentFile).RemainPath, true);
                    else {
                        if (this.Opacity == 0) {
                            this.Invoke(new MethodInvoker(() => {
                                this.Opacity = 100;
                            }));
                        }
                        currentFileSize = fileItem.Size;
                        already += currentFileSize;

                        string dstDirName = Path.GetDirectoryName(fileItem.DstPath);
                        if (!Directory.Exists(dstDirName)) {
                            Directory.CreateDirectory(dstDirName);
                        }

                        // When the destination already exists the source is deleted instead of
                        // moved, and its size is left out of the speed measurement.
                        if (!File.Exists(fileItem.DstPath)) {
                            calcPart1 += currentFileSize;
                            File.Move(fileItem.SrcPath, fileItem.DstPath);
                        } else {
                            File.Delete(fileItem.SrcPath);
                        }

                        DateTime newTime = DateTime.Now;
                        long timeGap = (long)(newTime - lastTime).TotalMilliseconds;

                        if (timeGap > reportInterval) {
                            // Blends 80% of the old speed with 20% of the speed measured since the
                            // last update. Example: old speed 20 MB/s, 30 MB moved in 1000 ms
                            // gives 20×0.8 + 30×0.2 = 22 MB/s.
                            moveSpeed = moveSpeed * 0.8 + (double)(calcPart1 - reportPart1) / timeGap * 1000 * 0.2;
                            reportPart1 = calcPart1;
                            lastTime = newTime;
                            // Percentage of the task's total size handled so far; for example 50
                            // MB of 200 MB gives 25.
                            moveResourceWorker.ReportProgress((int)Math.Round((double)already / task.Size * 100, 0));
                        }
                    }
                } catch {
                    // The error handler runs on the worker thread and the loop then continues with
                    // the next item.
                    if (MoveResourceErrorEvent != null)
                        MoveResourceErrorEvent(currentFile);
                }
            }
        }

        private void moveResourceWorker_ProgressChanged(object sender, ProgressChangedEventArgs e) {
            currentFileLabel.Text = string.Format("正在处理\t{0}", currentFileRelativePath);
            if (e.ProgressPercentage > 0) {
                progressBar.Value = e.ProgressPercentage;
                long left = task.Size - already;

                // The time-left text keeps its last value whenever the speed estimate is zero.
                if (moveSpeed != 0)
                    leftTime.Text = string.Format("大约剩余\t{0}", ResourceHelper.getPredictLeftTimeStr(left, moveSpeed));

                this.speedLabel.Text = string.Format("{0}MB/秒", Math.Round(moveSpeed / 1024 / 1024, 2));
                Console.WriteLine("speed:{0}, left:{1}", this.speedLabel.Text, this.leftTime.Text);
            }
        }

        private void moveResourceWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e) {
            // Completion is reported as OK before closing, so the closing handler does not request
            // cancellation.
            this.DialogResult = DialogResult.OK;
            Close();
        }

        private void cancel_Click(object sender, EventArgs e) {
            Close();
        }

        private void MoveResourceForm_FormClosing(object sender, FormClosingEventArgs e) {
            // Only a close that is not a finished run, such as the cancel button or the window's
            // close box, asks the worker to stop.
            if (this.DialogResult != DialogResult.OK) {
                moveResourceWorker.CancelAsync();
            }
        }
    }
}
