using System.Collections.Generic;
using System.IO;

namespace Tools
{
    /// <summary>
    /// 本机固定磁盘分区
    /// </summary>
    public class DiskInfo
    {
        private const double GB = 1024.0 * 1024 * 1024;

        public string RootPath { get; private set; }
        public long FreeSize { get; private set; }

        /// <summary>
        /// 可用空间不小于 leastSize 字节的固定磁盘
        /// </summary>
        public static List<DiskInfo> listDiskWithLeastSize(long leastSize)
        {
            List<DiskInfo> list = new List<DiskInfo>();
            foreach (DriveInfo drive in DriveInfo.GetDrives())
            {
                if (drive.DriveType == DriveType.Fixed && drive.IsReady && drive.AvailableFreeSpace >= leastSize)
                {
                    list.Add(new DiskInfo() { RootPath = drive.RootDirectory.FullName, FreeSize = drive.AvailableFreeSpace });
                }
            }
            return list;
        }

        /// <summary>
        /// 字节数转为GB数的文本，如 10737418240 为 "10"
        /// </summary>
        public static string longSizeToGbStr(long size)
        {
            return (size / GB).ToString("0.##");
        }
    }
}
