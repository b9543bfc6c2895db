/*
 * Works out where resource and app files should live and moves leftovers from an old folder there.
 * Both paths are read from the local-machine registry; when no resource path is stored, the user
 * picks a disk with enough free space and both paths are written back. checkAndPrepareResourceFlow
 * drives the flow: it fills the static sResourcePath and sAppPath caches, then scans the old
 * folder's known top-level directories into a ResourceMoveTask. Moves on the same volume, or of a
 * small total, run in a progress form that cannot be cancelled; larger moves to another volume ask
 * first. Separate helpers check single files by MD5 and move them one at a time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Tools;

namespace ResourceHelperUtil
{
    public class ResourceHelper
    {
        
        //预估整理速度，20MB/另外，再说不必弹出窗口提示整理资源的大小阈值
        public const double PREDICT_MOVE_SPEED = 20971520;

        /// <summary>
        /// 100 × 1024 × 1024 bytes; at or below this total the move runs without asking, and
        /// testTaskEasy calls the task easy. The long twin below is the early-stop limit passed to
        /// getDirSize.
        /// </summary>
        public const double NOT_WARNING_THRESHOLD = 104857600; //100MB

        public const long NOT_WARNING_THRESHOLD_LONG = 104857600; //100MB

        /// <summary>
        /// 资源包（zip）下载后的文件名后缀
        /// </summary>
        public const string V_PACK_postfix = ".vpack";

        private const string APP_PATH = "app";
        private const string DRIVER_PATH = "driver";
        private const string OSTOOL_PATH = "osTool";
        private const string UP_PACKAGE = "upPackage";

        private const string REG_PATH = @"SOFTWARE\4SService";
        private const string RESOURCE_NAME = "install-path";
        private const string APP_NAME = "app-path";

        const string REG_APP_PATH = "app-path";

        /// <summary>
        /// Root key for every read and write of the stored resource and app paths.
        /// </summary>
        private static Microsoft.Win32.RegistryKey ROOT_KEY = Microsoft.Win32.Registry.LocalMachine;

        //资源路径子目录
        private const string RESOURCEPATH = "4SResource";
        //app路径子目录
        private const string APPPATH = "4SApp";

        //磁盘大小阈值10G
        private const long LEAST_SIZE = 10L * 1024 * 1024 * 1024;

        /// <summary>
        /// Once non-empty, getResourcePath and getAppPath return these caches without reading the
        /// registry again.
        /// </summary>
        private static String sResourcePath = null;

        private static String sAppPath = null;

        //检查及启动资源整理工作
        public static void checkAndPrepareResourceFlow(String oldResourcePath)
        {
            
            // The cache must be filled before the scan, because checkResourceAndAppRemain reads
            // sResourcePath and sAppPath directly rather than through the getters.
            sResourcePath = getResourcePath();
            //没有设置资源路径
            if ( String.IsNullOrEmpty(sResourcePath) )
            {
                // Measures the old folder so the disk chooser knows whether the pending move is
                // small (at most 100 MB).
                bool isTaskEasy = testTaskEasy(oldResourcePath);

                // Returns null when no disk qualifies, the dialog is cancelled or the registry
                // write fails; the guard below then skips the move.
                sResourcePath = chooseDiskForResource(oldResourcePath, isTaskEasy);
            }
            // After a fresh choice the registry also holds the new app path, so this read picks it
            // up.
            sAppPath = getAppPath();
            // Both destinations are required because resource folders map under sResourcePath and
            // the app folder maps under sAppPath.
            if( !String.IsNullOrEmpty(sResourcePath) && !String.IsNullOrEmpty(sAppPath) )
            {
                // Leftovers are scanned in oldResourcePath.
                ResourceMoveTask task = checkResourceAndAppRemain(oldResourcePath);

                // task.Size counts only files missing at the destination, while ResourceList holds
                // every file. For example, 300 MB of missing files on another drive skips this
                // branch and goes to the prompt; the same amount on the same drive moves without
                // asking.
                if (task.ResourceList.Count > 0 && 
                    (getVolume(oldResourcePath) == getVolume(sResourcePath) || task.Size <= NOT_WARNING_THRESHOLD))
                {
                    moveResourceWithoutCancel(task, oldResourcePath, sResourcePath);
                }
                else if (task.ResourceList.Count > 0 && isAgreeToMoveResource(task))
                {
                    moveResource(task, oldResourcePath, sResourcePath);

                }
            }
            
        }

        private static String getVolume(String path)
        {
            // Compares volumes by their root, so "D:\old\res" gives "D:\". GetFullPath resolves a
            // relative path first, so it compares correctly with an absolute one.
            return Path.GetPathRoot(Path.GetFullPath(path));
        }

        //整理工作
        private static void moveResource(ResourceMoveTask task, String srcPath, String dstPath)
        {
            MoveResourceForm moveResourceForm = new MoveResourceForm(task, srcPath, dstPath, 1000L);

            moveResourceForm.startAndShowDialog();

            moveResourceForm.Dispose();
        }

        //整理工作
        private static void moveResourceWithoutCancel(ResourceMoveTask task, String srcPath, String dstPath)
        {
            MoveResourceForm moveResourceForm = new MoveResourceForm(task, srcPath, dstPath, 1000L);
            // Used when the move was not offered to the user, so they cannot abort it half-way.
            moveResourceForm.EnableCancel = false;
            moveResourceForm.startAndShowDialog();

            moveResourceForm.Dispose();
        }

        //询问是否整理
        private static bool isAgreeToMoveResource(ResourceMoveTask task)
        {
            // The estimate uses task.Size. For example, 300 MB / 20 MB per second gives 15, shown
            // in seconds.
            if (MessageBox.Show(String.Format("是否现在进行资源迁徙，预计需要{0}", getPredictLeftTimeStr(task.Size, PREDICT_MOVE_SPEED))
                , "提示", MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk) == System.Windows.Forms.DialogResult.OK)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        private static bool isAgreeToCreateResource()
        {
            if ( MessageBox.Show("版本升级，是否选择创建资源路径？",null,MessageBoxButtons.OKCancel) == System.Windows.Forms.DialogResult.OK)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        //选择资源目录
        private static String chooseDiskForResource(String oldResourcePath, bool isTaskEasy)
        {
            string re = null;
            //过滤低压上磁盘
            List<DiskInfo> list = DiskInfo.listDiskWithLeastSize(LEAST_SIZE);

            if (list.Count == 0)
            {
                MessageBox.Show(String.Format("本机系统中未能找到可用空间在{0} G以上的磁盘分区，资源更新功能将受到影响。\n请整理磁盘空间并在下次启动的时候选择", DiskInfo.longSizeToGbStr(LEAST_SIZE)), "提示", MessageBoxButtons.OK);
                return null;
            }
            ChooseDisk chooseDiskForm = new ChooseDisk(oldResourcePath, LEAST_SIZE, list, isTaskEasy);


            using (chooseDiskForm)
            {
                DialogResult result = chooseDiskForm.ShowDialog();
                chooseDiskForm.Dispose();
                // SelectedDisk is read only after an OK result, after the form has closed.
                if (result == System.Windows.Forms.DialogResult.OK)
                {
                    DiskInfo info = chooseDiskForm.SelectedDisk;


                    // The two folders sit side by side under the chosen disk's root, one for
                    // resources and one for the app.
                    string path = Path.Combine(info.RootPath, RESOURCEPATH);
                    string apath = Path.Combine(info.RootPath, APPPATH);

                    // The && stops early: if the resource value fails, the app value is not
                    // written. If the first write succeeds and the second fails, the first value
                    // stays in the registry although null is returned.
                    if (RegistryHelper.createValue(ROOT_KEY, REG_PATH, RESOURCE_NAME, path)
                        && RegistryHelper.createValue(ROOT_KEY, REG_PATH, REG_APP_PATH, apath))
                    {
                        re = path;
                    }
                    else
                    {
                        MessageBox.Show("遇到问题，无法创建资源路径。");
                        re = null;
                    }

                }
                else
                {
                    re = null;
                }
            }

            return re;
        }

        //获取资源路径
        public static string getResourcePath()
        {
            if( !String.IsNullOrEmpty(sResourcePath) )
            {
                return sResourcePath;
            }
            else
            {
                String re = (String)RegistryHelper.getValue(ROOT_KEY, REG_PATH, RESOURCE_NAME);

                if (re != null)
                {
                    try
                    {
                        // Path.Combine throws for a malformed path string, so this probe turns a
                        // bad stored value into empty, which callers treat as not set.
                        Path.Combine(re, "");
                    }
                    catch
                    {
                        re = String.Empty;
                    }
                }
                else
                {
                    re = String.Empty;
                }

                return re;
            }

        }

        //获取app路径
        public static String getAppPath()
        {
            if( !String.IsNullOrEmpty(sAppPath) )
            {
                return sAppPath;
            }
            else
            {
                // The stored app path gets the same validation as the resource path.
                String re = (String)RegistryHelper.getValue(ROOT_KEY, REG_PATH, REG_APP_PATH);

                if (re != null)
                {
                    try
                    {
                        Path.Combine(re, "");
                    }
                    catch
                    {
                        re = String.Empty;
                    }
                }
                else
                {
                    re = String.Empty;
                }

                return re;
            }

        }
        //判断本地是否存在老文件，并拷贝到新路径中
        public static bool validateLocalResource(string oldResourcePath, string resourceRelativePath, string md5)
        {
            bool re = false;
            string srcFile = Path.Combine(oldResourcePath, resourceRelativePath);
            string dstFile = Path.Combine(getResourcePath(), resourceRelativePath);

            bool exstFile = File.Exists(dstFile);

            //优先第一目录
            if (exstFile)
            {
                // An existing destination file wins: the result is only whether its MD5 matches,
                // compared case-insensitively, and the old copy is left as is.
                String resourceMd5 = MD5Helper.GetMd5OfFile(dstFile);

                return String.Compare(resourceMd5, md5, true) == 0;
            }

            try
            {
                if (File.Exists(srcFile))
                {
                    String resourceMd5 = MD5Helper.GetMd5OfFile(srcFile);

                    // A matching old file is moved through a progress dialog. A mismatching one is
                    // deleted and false is returned. Any exception is swallowed and leaves the
                    // result false.
                    if (String.Compare(resourceMd5, md5, true) == 0)
                    {
                        //使用move 代替copy
                        re = moveOneResource(srcFile, dstFile);
                    }
                    else
                    {
                        File.Delete(srcFile);
                    }
                }
            }
            catch
            {

            }
            return re;
        }

        //移动资源
        public static bool moveOneResource(String srcFile, String dstFile)
        {
            MoveOneResourceForm form = new MoveOneResourceForm(srcFile, dstFile);
            form.startAndShowDialog();
            // Success is judged only by the form ending with DialogResult.OK.
            DialogResult re = form.DialogResult;
            form.Dispose();
            return re == System.Windows.Forms.DialogResult.OK;
        }
        //计算是否整理大小小于阈值
        public static bool testTaskEasy(String oldResourcePath)
        {
            bool isTaskEasy = true;
            long size = 0L;
            //第一级目录为driver osTool等
            DirectoryInfo dirInfo = new DirectoryInfo(oldResourcePath);
            IEnumerable<DirectoryInfo> infos = dirInfo.GetDirectories();
            String name = null;
            foreach (DirectoryInfo info in infos)
            {
                name = Path.GetFileName(info.Name);
                // Only top-level folders named driver, osTool, upPackage or app count, matched
                // exactly.
                if (isResourceDir(name) || isAppDir(name) )
                {
                    // The running total is passed in so getDirSize can stop early. For example,
                    // driver at 60 MB plus app at 50 MB reaches 110 MB, which exceeds 100 MB, so
                    // the result is false.
                    size = getDirSize(size, info.FullName, NOT_WARNING_THRESHOLD_LONG);
                    if (size > NOT_WARNING_THRESHOLD)
                    {
                        isTaskEasy = false;
                        break;
                    }
                }
            }

            return isTaskEasy;
        }


        //计算一个文件夹大小
        public static long getDirSize(long initSize, String fullPath, long stopThreshold)
        {
            // Returns initSize plus the bytes found, depth first. Scanning stops once the total
            // passes stopThreshold, so the value is exact only at or below the threshold; above
            // it, the value is just some amount over.
            long re = initSize;

            DirectoryInfo dirInfo = new DirectoryInfo(fullPath);
            //子文件夹
            foreach (DirectoryInfo info in dirInfo.GetDirectories())
            {
                re = getDirSize(re, info.FullName, stopThreshold);

                if (re > stopThreshold)
                {
                    break;
                }

            }
            //子文件
            foreach (FileInfo info in dirInfo.GetFiles())
            {
                re += info.Length;
                if (re > stopThreshold)
                {
                    break;
                }

            }
            return re;
        }

        //检查资源残留
        public static ResourceMoveTask checkResourceAndAppRemain(String oldResourcePath)
        {
            ResourceMoveTask task = new ResourceMoveTask();

            DirectoryInfo dirInfo = new DirectoryInfo(oldResourcePath);

            foreach (DirectoryInfo info in dirInfo.GetDirectories())
            {
                // The top folder name is kept in the relative path, so old\driver\a\x.sys maps to
                // resourcePath\driver\a\x.sys and old\app\... maps under the app path.
                if (isResourceDir(Path.GetFileName(info.Name)))
                {
                    appendResourceList(info.FullName, info.Name, task, sResourcePath);
                }
                else if (isAppDir(Path.GetFileName(info.Name)))
                {
                    appendResourceList(info.FullName, info.Name, task, sAppPath);
                }
            }

            return task;
        }

        /// <summary>
        /// Recurses depth first and appends each folder's own directory entry after its files and
        /// subfolders. In list order, deeper folders therefore come before their parents.
        /// </summary>
        private static void appendResourceList(String dir, String relativeDir, ResourceMoveTask task, String resourcePath)
        {
            DirectoryInfo dirInfo = new DirectoryInfo(dir);
            //子文件夹
            foreach (DirectoryInfo info in dirInfo.GetDirectories())
            {
                appendResourceList(info.FullName, Path.Combine(relativeDir, info.Name), task, resourcePath);
            }
            //子文件
            foreach (FileInfo info in dirInfo.GetFiles())
            {
                string relativeFile = Path.Combine(relativeDir, info.Name);
                string dstFile = Path.Combine(resourcePath, relativeFile);
                // Every file is queued even when it already exists at the destination; only
                // missing files add to Size, so Size estimates the bytes that actually need
                // moving.
                task.ResourceList.Add(new ResourceMoveTaskFileItem(info.FullName, dstFile, info.Length));

                //新路径下不存在的文件
                if (!File.Exists(dstFile))
                {
                    task.Size += info.Length;
                }
            }
            //将空的子文件夹加入待移除中
            task.ResourceList.Add(new ResourceMoveTaskDirItem(dir));

        }
        //是否是资源目录
        private static bool isResourceDir(String name)
        {
            bool re = false;

            if (name.CompareTo(DRIVER_PATH) == 0 || name.CompareTo(OSTOOL_PATH) == 0 || name.CompareTo(UP_PACKAGE) == 0)
            {
                re = true;
            }

            return re;
        }

        private static bool isAppDir(String name)
        {
            return name.CompareTo(APP_PATH) == 0;
        }

        //预计剩余时间
        public static string getPredictLeftTimeStr(long size, double predictMoveSpeed)
        {
            // Seconds are truncated to an int. From 60 seconds up, the time is shown in rounded
            // minutes: 90 s gives 1.5, which rounds to 2, and 150 s gives 2.5, which rounds to
            // even, also 2.
            int left = (int)(size / predictMoveSpeed);
            if (left < 60)
            {
                return string.Format("{0}秒", left);
            }
            else
            {
                return string.Format("{0}分钟", Math.Round(left / 60f));
            }
        }
    }

}
