using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Tools;

namespace ResourceHelperUtil
{
    /// <summary>
    /// 选择存放资源的磁盘分区
    /// </summary>
    public class ChooseDisk : Form
    {
        private ListBox diskList = new ListBox();
        private List<DiskInfo> disks;

        public DiskInfo SelectedDisk { get; private set; }

        public ChooseDisk(string oldResourcePath, long leastSize, List<DiskInfo> disks, bool isTaskEasy)
        {
            this.disks = disks;
            Text = "选择资源目录";
            Width = 420;
            Height = 300;
            StartPosition = FormStartPosition.CenterScreen;

            Label tips = new Label() { Dock = DockStyle.Top, Height = 60 };
            tips.Text = string.Format("请选择可用空间在{0} G以上的磁盘存放资源。", DiskInfo.longSizeToGbStr(leastSize))
                + (isTaskEasy ? string.Empty : string.Format("\n{0} 中的旧资源较多，迁移需要一些时间。", oldResourcePath));
            diskList.Dock = DockStyle.Fill;
            foreach (DiskInfo disk in disks)
            {
                diskList.Items.Add(string.Format("{0}  可用 {1} G", disk.RootPath, DiskInfo.longSizeToGbStr(disk.FreeSize)));
            }
            diskList.SelectedIndex = 0;
            Button ok = new Button() { Text = "确定", Dock = DockStyle.Bottom, DialogResult = DialogResult.OK };
            ok.Click += (sender, e) => SelectedDisk = this.disks[diskList.SelectedIndex];
            AcceptButton = ok;

            Controls.Add(diskList);
            Controls.Add(tips);
            Controls.Add(ok);
        }
    }
}
