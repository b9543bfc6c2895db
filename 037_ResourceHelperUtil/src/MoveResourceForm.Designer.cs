namespace ResourceHelperUtil {
    partial class MoveResourceForm {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.currentFileLabel = new System.Windows.Forms.Label();
            this.leftTime = new System.Windows.Forms.Label();
            this.cancel = new System.Windows.Forms.Button();
            this.moveResourceWorker = new System.ComponentModel.BackgroundWorker();
            this.speedLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // progressBar
            // 
            this.progressBar.Location = new System.Drawing.Point(12, 65);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(426, 23);
            this.progressBar.TabIndex = 0;
            // 
            // currentFileLabel
            // 
            this.currentFileLabel.AutoSize = true;
            this.currentFileLabel.Location = new System.Drawing.Point(12, 38);
            this.currentFileLabel.Name = "currentFileLabel";
            this.currentFileLabel.Size = new System.Drawing.Size(47, 12);
            this.currentFileLabel.TabIndex = 1;
            this.currentFileLabel.Text = "准备...";
            // 
            // leftTime
            // 
            this.leftTime.AutoSize = true;
            this.leftTime.Location = new System.Drawing.Point(12, 9);
            this.leftTime.Name = "leftTime";
            this.leftTime.Size = new System.Drawing.Size(71, 12);
            this.leftTime.TabIndex = 2;
            this.leftTime.Text = "正在计算...";
            // 
            // cancel
            // 
            this.cancel.Location = new System.Drawing.Point(363, 130);
            this.cancel.Name = "cancel";
            this.cancel.Size = new System.Drawing.Size(75, 23);
            this.cancel.TabIndex = 3;
            this.cancel.Text = "取消";
            this.cancel.UseVisualStyleBackColor = true;
            this.cancel.Click += new System.EventHandler(this.cancel_Click);
            // 
            // moveResourceWorker
            // 
            this.moveResourceWorker.WorkerReportsProgress = true;
            this.moveResourceWorker.WorkerSupportsCancellation = true;
            this.moveResourceWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.moveResourceWorker_DoWork);
            this.moveResourceWorker.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.moveResourceWorker_ProgressChanged);
            this.moveResourceWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.moveResourceWorker_RunWorkerCompleted);
            // 
            // speedLabel
            // 
            this.speedLabel.AutoSize = true;
            this.speedLabel.Location = new System.Drawing.Point(361, 102);
            this.speedLabel.Name = "speedLabel";
            this.speedLabel.Size = new System.Drawing.Size(71, 12);
            this.speedLabel.TabIndex = 4;
            this.speedLabel.Text = "正在计算...";
            // 
            // MoveResourceForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(450, 165);
            this.Controls.Add(this.speedLabel);
            this.Controls.Add(this.cancel);
            this.Controls.Add(this.leftTime);
            this.Controls.Add(this.currentFileLabel);
            this.Controls.Add(this.progressBar);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MoveResourceForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "正在移动资源";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MoveResourceForm_FormClosing);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.ProgressBar progressBar;
        private System.Windows.Forms.Label currentFileLabel;
        private System.Windows.Forms.Label leftTime;
        private System.Windows.Forms.Button cancel;
        private System.ComponentModel.BackgroundWorker moveResourceWorker;
        private System.Windows.Forms.Label speedLabel;
    }
}
