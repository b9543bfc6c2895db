/*
 * Finds an offline package archive in a fixed-named folder at the root of a drive from C to Z. It
 * copies the archive to a working folder on D:, extracts it with an external 7z.exe, and merges
 * the extracted app.db into a copy of the target offline platform's app.db. It then moves app
 * files, the Silent folder and the icon folder into the target platform folder, and copies the
 * merged database back over the original. ImportOfflineApp claims mWorkingFlag and runs a state
 * machine on a thread-pool thread. Each step method sets mTaskStatus to the next step or to a
 * failure state, and every end state raises StatusChanged. Init must run first, because importing
 * reads the two target paths it sets, and Retry re-enters the machine at the step that failed.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Text;
using Logger;
using Tools;
using System.IO;
using System.Threading;
using System.Data.SQLite;
using ICSharpCode.SharpZipLib.Zip;


namespace ClientUtils
{
    /// <summary>
    /// The path fields below are static, so every instance shares the same D: working folders and
    /// the same sTargetPackagePath. mWorkingFlag prevents overlapping runs only within one
    /// instance.
    /// </summary>
    public class ImportOfflineAppTool
    {
        /// <summary>
        /// Folder name looked for at the root of each drive by searching, for example "E:\"
        /// followed by this name.
        /// </summary>
        private static string sSourcePackageDirName = "自助下载平台离线包";
        /// <summary>
        /// 目标离线包目录
        /// </summary>
        private static string sTargetPackageDirPath = "D:\\FZSCM离线包";

        /// <summary>
        /// 正在解压的临时目录
        /// </summary>
        private static string sExtractingPackageDirPath = sTargetPackageDirPath + "\\Extracting";
        /// <summary>
        /// 目标目录
        /// </summary>
        private static string sTargetPackagePath;

        /// <summary>
        /// 来源App目录
        /// </summary>
        private static string sSourceAppDir = sExtractingPackageDirPath + "\\App";
        /// <summary>
        /// 来源的离线app.db数据库路径
        /// </summary>
        private static string sSourceOfflineDbPath = sSourceAppDir + "\\app.db";
        /// <summary>
        /// 来源的静默SData.db数据库路径
        /// </summary>
        private static string sSourceSilentDbPath = sSourceAppDir + "\\SData.db";

        /// <summary>
        /// 根据旧的离线平台里目标离线app.db，复制出来的副本
        /// 后面将在这个副本里面导入新离线包。完成成再覆盖到旧的离线平台里目标离线app.db
        /// </summary>
        private static string sTempTargetOfflineDbPath = sTargetPackageDirPath + "\\app.db";


        /// <summary>
        /// 来源Silent目录
        /// </summary>
        private static string sSilentAppDirPath = sSourceAppDir + "\\Silent";

        /// <summary>
        /// 来源软件图标目录
        /// </summary>
        private static string sAppIconDirPath = sSourceAppDir + "\\icon";

        /// <summary>
        /// 工作中标记
        /// </summary>
        private int mWorkingFlag = 0;
        /// <summary>
        /// 任务最后状态
        /// </summary>
        private TaskStatus mTaskStatus;

        /// <summary>
        /// 目标离线平台app.db文件路径
        /// </summary>
        private string mTargetOfflineDBPath;
        /// <summary>
        /// 目标离线平台目录
        /// </summary>
        private string mTargetOfflineDirPath;

        /// <summary>
        /// Full path of 7z.exe in the application's base directory. extracting launches it as a
        /// child process, so the file must ship beside the application.
        /// </summary>
        private string m7zExePath;

        /// <summary>
        /// Paths of the package copies made in the working folder during this run. copying clears
        /// and refills it, and extracting deletes every listed file once 7z succeeds.
        /// </summary>
        private List<string> mTargetPackagePathList = new List<string>();

        public ImportOfflineAppTool()
        {
            // Resolved against the base directory rather than the current directory, so the launch
            // does not depend on where the process was started from.
            m7zExePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "7z.exe");
        }

        public void Init(string offlineDBPath)
        {
            // Must be set before ImportOfflineApp. importing copies this file out at the start and
            // copies the merged result back over it at the end.
            mTargetOfflineDBPath = offlineDBPath;
            // Folder of the target app.db, for example "X:\Offline" for "X:\Offline\app.db". App
            // files, Silent and icon are all placed under it.
            mTargetOfflineDirPath = Path.GetDirectoryName(offlineDBPath);
        }

        public bool ImportOfflineApp()
        {
            // Interlocked.Exchange returns the previous value, so only a caller that finds 0
            // (idle) starts a run. A call made while a run is active returns false and changes
            // nothing.
            if (Interlocked.Exchange(ref mWorkingFlag, 1) == 0)
            {
                // A fresh run always starts from Searching. Only Retry can start the machine at a
                // later step.
                mTaskStatus = TaskStatus.Searching;
                import();
                // True means the run was queued, not that it succeeded. The outcome arrives later
                // through StatusChanged.
                return true;
            }
            return false;
        }

        /// <summary>
        /// 导入离线包
        /// </summary>
        private void import()
        {
            // The work runs on a pool thread, so ImportOfflineApp returns at once and
            // StatusChanged handlers are called on that pool thread, not the caller's thread.
            ThreadPool.QueueUserWorkItem((o) =>
                {
                    // Loop flag. The failure and success states clear it after raising their
                    // event.
                    bool isDown = true;
                    // Set by the step method that failed, then handed to the matching failure
                    // event.
                    string error = null;
                    // Filled by searching and read by copying. It exists only inside this closure,
                    // so each queued run starts with it null.
                    string packagePath = null;
                    // Each pass runs the method for the current state. That method sets
                    // mTaskStatus before returning, so the next pass dispatches on the new state,
                    // for example Searching to Copying to Extracting to Importing to
                    // ImportSucceeded.
                    while (isDown)
                    {
                        switch (mTaskStatus)
                        {
                            // A working state does not stop the loop. It relies on its method
                            // having moved mTaskStatus to another value.
                            case TaskStatus.Searching:
                                searching(out packagePath, out error);
                                break;
                            // Failure states end the loop and report error. The status stays at
                            // the failure value, which is what Retry inspects.
                            case TaskStatus.SearchFailed:
                                isDown = false;
                                OnStatusChanged(new StatusChangedEventArgs(TaskStatus.SearchFailed, error));
                                break;
                            case TaskStatus.Copying:
                                copying(packagePath, out error);
                                break;
                            case TaskStatus.CopyFailed:
                                isDown = false;
                                OnStatusChanged(new StatusChangedEventArgs(TaskStatus.CopyFailed, error));
                                break;
                            case TaskStatus.Extracting:
                                extracting(out error);
                                break;
                            case TaskStatus.ExtractFailed:
                                isDown = false;
                                OnStatusChanged(new StatusChangedEventArgs(TaskStatus.ExtractFailed, error));
                                break;
                            case TaskStatus.Importing:
                                importing(out error);
                                break;
                            // The only end state that carries no error text.
                            case TaskStatus.ImportSucceeded:
                                isDown = false;
                                OnStatusChanged(new StatusChangedEventArgs(TaskStatus.ImportSucceeded));
                                break;
                            case TaskStatus.ImportFailed:
                                isDown = false;
                                OnStatusChanged(new StatusChangedEventArgs(TaskStatus.ImportFailed, error));
                                break;
                            // Waiting, or any value with no case here, ends the loop without
                            // raising an event.
                            default:
                                isDown = false;
                                break;
                        }
                    }

                    // Released only after the loop ends, so a second ImportOfflineApp call during
                    // any step returns false.
                    Interlocked.Exchange(ref mWorkingFlag, 0);
                });
        }

        /// <summary>
        /// 搜索离线包
        /// </summary>
        /// <param name="packagePath"></param>
        /// <param name="error"></param>
        private void searching(out string packagePath, out string error)
        {
            // Both outputs start null, so a search that finds nothing leaves packagePath null and
            // triggers SearchFailed below.
            packagePath = null;
            error = null;
            // Raised at the start of the step, so listeners see Searching before the drive scan
            // begins.
            OnStatusChanged(new StatusChangedEventArgs(TaskStatus.Searching));
            try
            {
                // Drive letters scanned. A and B are not included.
                string letters = "CDEFGHIJKLMNOPQRSTUVWXYZ";
                // Walks backwards from Z to C, so when several drives hold the folder, the highest
                // letter wins. A drive whose folder holds no archive does not stop the scan.
                for (int i = letters.Length - 1; i >= 0; i--)
                {
                    string sourceDirPath = letters[i].ToString() + ":\\" + sSourcePackageDirName;
                    if (Directory.Exists(sourceDirPath))
                    {
                        // Matches split 7z volumes such as "pkg.7z.001". These are checked before
                        // zip files, and the first name in the returned array is used.
                        string[] path7zs = Directory.GetFiles(sourceDirPath, "*.7z.*", SearchOption.TopDirectoryOnly);
                        if (path7zs.Length > 0)
                        {
                            packagePath = path7zs[0];
                            break;
                        }
                        // Checked only when the folder has no split 7z volume.
                        string[] pathZips = Directory.GetFiles(sourceDirPath, "*.zip", SearchOption.TopDirectoryOnly);
                        if (pathZips.Length > 0)
                        {
                            // Takes the last entry of the returned array when several zip files
                            // are present.
                            packagePath = pathZips[pathZips.Length - 1];
                            break;
                        }
                    }
                }

                // Covers both cases where nothing was found: no drive has the folder, or no folder
                // holds a matching file.
                if (string.IsNullOrEmpty(packagePath))
                {
                    mTaskStatus = TaskStatus.SearchFailed;
                    error = "找不到自助下载平台离线包异常";
                }
                else
                {
                    // Moving to Copying lets the next loop pass hand packagePath to copying.
                    mTaskStatus = TaskStatus.Copying;
                    //避免UI界面来不及显示
                    Thread.Sleep(1000);
                }
            }
            catch (Exception ex)
            {
                // Any exception during the scan becomes SearchFailed with a fixed message. The
                // exception itself goes only to the log.
                mTaskStatus = TaskStatus.SearchFailed;
                error = "搜索自助下载平台离线包异常";
                Logger.Logger.GetLogger(this).Error(error, ex);
            }
        }

        /// <summary>
        /// 复制离线包
        /// </summary>
        /// <param name="packagePath"></param>
        /// <param name="error"></param>
        private void copying(string packagePath, out string error)
        {
            // Cleared before the try, so a successful step reports no error text.
            error = null;
            OnStatusChanged(new StatusChangedEventArgs(TaskStatus.Copying));
            try
            {
                // Emptied first, so extracting deletes only the copies made by this run.
                mTargetPackagePathList.Clear();

                // CreateDirectory does nothing when the folder already exists, so repeated runs
                // reuse it.
                Directory.CreateDirectory(sTargetPackageDirPath);

                // Case-insensitive, so ".ZIP" also takes this branch. A zip is always renamed to
                // data.zip, whatever its original name.
                if (packagePath.EndsWith(".zip", StringComparison.OrdinalIgnoreCase))
                {
                    sTargetPackagePath = sTargetPackageDirPath + "\\data.zip";
                    mTargetPackagePathList.Add(sTargetPackagePath);
                    // Overwrite is true, so a data.zip left by an earlier run is replaced.
                    File.Copy(packagePath, sTargetPackagePath, true);
                }
                else
                {
                    // Split-volume branch. For "E:\dir\pkg.7z.001", the folder is "E:\dir", the
                    // name without extension is "pkg.7z" and the extension is ".001".
                    string dirPackagePath = Path.GetDirectoryName(packagePath);
                    string fileNameNoExt = Path.GetFileNameWithoutExtension(packagePath);
                    string pathExt = Path.GetExtension(packagePath);
                    // The first volume keeps its name in the working folder, for example
                    // "D:\...\pkg.7z.001". This is the file 7z is pointed at.
                    sTargetPackagePath = sTargetPackageDirPath + "\\" + fileNameNoExt + pathExt;

                    // The pattern "pkg.7z.*" collects every sibling volume (.001, .002 and so on),
                    // so 7z can find all parts next to the first one.
                    string[] packagePathList = Directory.GetFiles(dirPackagePath, fileNameNoExt + ".*");

                    foreach (string tempPackagePath in packagePathList)
                    {
                        string tempExt = Path.GetExtension(tempPackagePath);
                        // Each volume is copied under its own extension, so the volume numbering
                        // survives the copy.
                        string tempTargetPackagePath = sTargetPackageDirPath + "\\" + fileNameNoExt + tempExt;
                        File.Copy(tempPackagePath, tempTargetPackagePath, true);

                        // Recorded so extracting can remove every volume after a successful
                        // extraction.
                        mTargetPackagePathList.Add(tempTargetPackagePath);
                    }
                }

                // Reached only when every copy succeeded. Any File.Copy exception jumps to
                // CopyFailed.
                mTaskStatus = TaskStatus.Extracting;
            }
            catch (Exception ex)
            {
                // Copies made before the failure stay in the working folder. A retry copies again
                // with overwrite.
                mTaskStatus = TaskStatus.CopyFailed;
                error = "复制自助下载平台离线包异常";
                Logger.Logger.GetLogger(this).Error(error, ex);
            }
        }

        /// <summary>
        /// 解压离线包
        /// </summary>
        /// <param name="error"></param>
        private void extracting(out string error)
        {
            // Nulled first, so an earlier step's message does not carry over to this step.
            error = null;
            OnStatusChanged(new StatusChangedEventArgs(TaskStatus.Extracting));
            try
            {
                // Removes what an earlier run left in the extraction folder. A failure here is
                // swallowed and extraction goes ahead, because 7z runs with -y and overwrites
                // files.
                if (Directory.Exists(sExtractingPackageDirPath))
                {
                    Directory.Delete(sExtractingPackageDirPath, true);
                    //避免UI界面来不及显示
                    Thread.Sleep(1000);
                }
            }
            catch (Exception)
            {

            }


            try
            {
                // "x" extracts with folder structure, "-y" answers yes to every prompt, and "-o"
                // takes the output folder with no space. Example: x -y "D:\...\data.zip"
                // -o"D:\...\Extracting".
                string args = string.Format("x -y \"{0}\" -o\"{1}\"", sTargetPackagePath, sExtractingPackageDirPath);

                using (Process process = new Process())
                {
                    // Launches the executable directly, with no shell and no window, so nothing
                    // appears to the user.
                    process.EnableRaisingEvents = true;

                    process.StartInfo.FileName = m7zExePath;
                    process.StartInfo.Arguments = args;
                    process.StartInfo.CreateNoWindow = true;
                    process.StartInfo.UseShellExecute = false;
                    process.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;

                    // Both redirected streams are decoded as UTF-8.
                    process.StartInfo.StandardOutputEncoding = Encoding.UTF8;
                    process.StartInfo.StandardErrorEncoding = Encoding.UTF8;

                    //标准输出
                    process.StartInfo.RedirectStandardOutput = true;
                    // Standard input is redirected and never written, so the child has no console
                    // to read from.
                    process.StartInfo.RedirectStandardInput = true;
                    // The handler ignores every line. Reading asynchronously still drains the
                    // output pipe, so the child cannot stall on a full buffer.
                    process.OutputDataReceived += (object sender, DataReceivedEventArgs data) =>
                    {
                    };

                    //标准错误输出
                    process.StartInfo.RedirectStandardError = true;
                    // The error stream is drained the same way and its text is discarded. Only the
                    // exit code decides success.
                    process.ErrorDataReceived += (object sender, DataReceivedEventArgs data) =>
                    {
                    };

                    process.Start();
                    // The asynchronous reads can begin only after Start, because the streams exist
                    // only once the process is running.
                    process.BeginOutputReadLine();
                    process.BeginErrorReadLine();

                    // Blocks this pool thread with no timeout until 7z exits.
                    process.WaitForExit();

                    // 7z exits with 1 on a warning, the files still extracted; 2 and above mean it failed.
                    if (process.ExitCode > 1)
                    {
                        // Sent to the outer catch, which sets ExtractFailed. The package copies
                        // are not deleted, so Retry can run 7z again on sTargetPackagePath.
                        throw new InvalidOperationException("7z exit code " + process.ExitCode);
                    }
                }

                //删除离线包
                try
                {
                    // Runs only after a successful extraction. Deleting the copies frees space in
                    // the working folder.
                    foreach (string packagePath in mTargetPackagePathList)
                    {
                        File.Delete(packagePath);
                    }
                }
                catch (Exception ex)
                {
                    // A delete failure is only logged. The step still counts as successful and
                    // moves on to Importing.
                    Logger.Logger.GetLogger(this).Error("删除离线包异常", ex);
                }

                mTaskStatus = TaskStatus.Importing;
            }
            catch (Exception ex)
            {
                // Any exception other than those in the leftover cleanup above ends up here,
                // including a failure to start 7z.exe.
                mTaskStatus = TaskStatus.ExtractFailed;
                error = "解压自助下载平台离线包异常";
                Logger.Logger.GetLogger(this).Error(error, ex);
            }
        }

        /// <summary>
        /// 导入离线包
        /// </summary>
        /// <param name="error"></param>
        private void importing(out string error)
        {
            // Errors in this step can happen in four separate stages. The database merge and the
            // Silent folder stage stop the run, while the icon stage does not.
            error = null;
            OnStatusChanged(new StatusChangedEventArgs(TaskStatus.Importing));
            try
            {
                //复制一份离线平台数据库出来，用这个副本做新离线包的导入
                File.Copy(mTargetOfflineDBPath, sTempTargetOfflineDbPath, true);

                // The source is the extracted app.db. The target is the working copy just made, so
                // the real target app.db is untouched until the final copy-back.
                SQLiteDBHelper sourceDBHelper = new SQLiteDBHelper(sSourceOfflineDbPath);
                SQLiteDBHelper targetDBHelper = new SQLiteDBHelper(sTempTargetOfflineDbPath);
                using (SQLiteConnection sourceConn = sourceDBHelper.CreateSQLiteConnection())
                {
                    sourceConn.Open();
                    using (SQLiteConnection targetConn = targetDBHelper.CreateSQLiteConnection())
                    {
                        targetConn.Open();
                        // Only the target side is transactional. If any handle method throws,
                        // Commit is skipped and SQLite discards the uncommitted changes when the
                        // connection closes.
                        SQLiteTransaction trans = targetConn.BeginTransaction();

                        //处理App
                        handleAppTemplate(sourceConn, targetConn);
                        // handleApp moves app files out of the extracted folder while the
                        // transaction is still open. Those file moves are not undone if a later
                        // table step throws.
                        handleApp(sourceConn, targetConn);

                        // Per-account replacement. See handleUserExtInfo for which rows survive.
                        handleUserExtInfo(sourceConn, targetConn);

                        // The same method handles the Android and iOS pack tables. Each call
                        // empties its table and refills it from the source.
                        handlePackApp(sourceConn, targetConn, "recPackApp");
                        handlePackApp(sourceConn, targetConn, "recPackIOSApp");

                        // Pack template tables are replaced in full, the same way as the pack
                        // tables.
                        handlePackAppTemplate(sourceConn, targetConn, "recPackAppTemplate");
                        handlePackAppTemplate(sourceConn, targetConn, "recPackAppIOSTemplate");

                        // Commit is reached only after every table step has returned without
                        // throwing.
                        handlePackExtInfo(sourceConn, targetConn);

                        trans.Commit();

                        //必须要是否连接池，不然会包文件被占用
                        SQLiteConnection.ClearPool(targetConn);
                    }
                    //必须要是否连接池，不然会包文件被占用
                    SQLiteConnection.ClearPool(sourceConn);
                }

            }
            catch (Exception ex)
            {
                // The working copy may be left behind. A retry recopies it from the target with
                // overwrite, so the merge starts again from the current target database.
                mTaskStatus = TaskStatus.ImportFailed;
                error = "导入自助下载平台离线包异常";
                Logger.Logger.GetLogger(this).Error(error, ex);
                // Returning here leaves the real target app.db as it was, because the copy-back
                // below is skipped.
                return;
            }

            //处理静默
            if (Directory.Exists(sSilentAppDirPath))
            {
                try
                {
                    // The Silent folder inside the target platform folder, replaced as a whole by
                    // the extracted one.
                    string targetSilentPath = Path.Combine(mTargetOfflineDirPath, "Silent");

                    //删除
                    try
                    {
                        // Old contents are cleared first, so files absent from the new package do
                        // not survive. Any error is ignored, including a missing folder, which
                        // makes GetFiles throw.
                        deleteDirectory(targetSilentPath);
                    }
                    catch (Exception)
                    {

                    }

                    // Called with the current folder equal to the root, so the files keep their
                    // paths relative to the extracted Silent folder.
                    moveDirectory(sSilentAppDirPath, sSilentAppDirPath, targetSilentPath);

                    // updateSilentData catches and logs its own errors, so a failure there does
                    // not turn this step into ImportFailed.
                    updateSilentData();
                }
                catch (Exception ex)
                {
                    mTaskStatus = TaskStatus.ImportFailed;
                    error = "更新静默app异常";
                    Logger.Logger.GetLogger(this).Error(error, ex);
                    return;
                }
            }
            //处理应用图标
            try
            {
                // Icons are merged into the existing icon folder, not replaced. Same-named files
                // are overwritten.
                string serverIco = Path.Combine(mTargetOfflineDirPath, "icon");
                moveDirectory(sAppIconDirPath, sAppIconDirPath, serverIco);
            }
            catch (Exception ex)
            {
                // A missing icon folder or a move error is logged only. The import still
                // continues.
                Logger.Logger.GetLogger(this).Error("移动图标目录内容异常", ex);
            }

            //用新的app.db数据库替换掉旧的
            try
            {
                // Overwrites the original app.db with the merged copy, then removes the copy. A
                // failure here leaves the original in whatever state File.Copy left it.
                File.Copy(sTempTargetOfflineDbPath, mTargetOfflineDBPath, true);
                File.Delete(sTempTargetOfflineDbPath);
            }
            catch (Exception ex)
            {
                mTaskStatus = TaskStatus.ImportFailed;
                error = "还原app.db数据库到原来位置异常";
                Logger.Logger.GetLogger(this).Error(error, ex);
                return;
            }

            //删除解压目录
            try
            {
                // deleteDirectory empties the folder but keeps the folder itself. The next
                // extraction removes it before running 7z.
                deleteDirectory(sExtractingPackageDirPath);
            }
            catch (Exception)
            {
                
            }

            // Set only when every stage that stops the run has passed.
            mTaskStatus = TaskStatus.ImportSucceeded;

        }


        /// <summary>
        /// 处理软件模板表
        /// </summary>
        /// <param name="sourceConn"></param>
        /// <param name="targetConn"></param>
        private void handleAppTemplate(SQLiteConnection sourceConn, SQLiteConnection targetConn)
        {
            // Upserts every source AppTemplate row into the target, keyed on TemplateId. Rows
            // found only in the target are kept unchanged.
            try
            {
                using (SQLiteCommand sourceCmd = new SQLiteCommand("select * from AppTemplate", sourceConn))
                {
                    using (SQLiteDataReader sourceReader = sourceCmd.ExecuteReader())
                    {
                        while (sourceReader.Read())
                        {
                            // Unboxes the column value directly as int. Any other runtime type
                            // here throws, which aborts the whole import.
                            int templateId = (int)sourceReader["TemplateId"];
                            bool targetExist = false;

                            //如果数据库中连接该数据则为更新，否则为插入操作
                            using (SQLiteCommand targetCmd = new SQLiteCommand("select count(*) as c from AppTemplate where TemplateId =" + templateId, targetConn))
                            {
                                using (SQLiteDataReader targetReader = targetCmd.ExecuteReader())
                                {
                                    if (targetReader.Read())
                                    {
                                        // The count is read back as text and parsed. Any nonzero
                                        // count selects the update branch.
                                        targetExist = int.Parse(targetReader["c"].ToString()) != 0;
                                    }
                                }
                            }

                            using (SQLiteCommand targetCmd = new SQLiteCommand(targetConn))
                            {
                                //TemplateId
                                //IsAppleDown
                                //AppTemplateType
                                //TreePath
                                //AppName
                                //AppIcon
                                //AppDesc
                                //AppDlTime
                                //AppStateDate
                                //AppFileSize
                                //AppRpLevel
                                //CateId
                                //InterfereSeat
                                //ExcellentSeat

                                string sql = null;
                                // Same column list in both branches. The update rewrites every
                                // column except the key.
                                if (targetExist)
                                {
                                    sql = "update [AppTemplate] set IsAppleDown=@IsAppleDown,AppTemplateType=@AppTemplateType,TreePath=@TreePath";
                                    sql += ",AppName=@AppName,AppIcon=@AppIcon,AppDesc=@AppDesc,AppDlTime=@AppDlTime,AppStateDate=@AppStateDate,AppFileSize=@AppFileSize";
                                    sql += ",AppRpLevel=@AppRpLevel,CateId=@CateId,InterfereSeat=@InterfereSeat,ExcellentSeat=@ExcellentSeat where TemplateId=@TemplateId";
                                }
                                else
                                {
                                    sql = "insert into [AppTemplate](TemplateId,IsAppleDown,AppTemplateType,TreePath,AppName,AppIcon,AppDesc,AppDlTime,AppStateDate";
                                    sql += ",AppFileSize,AppRpLevel,CateId,InterfereSeat,ExcellentSeat)";
                                    sql += "values(@TemplateId,@IsAppleDown,@AppTemplateType,@TreePath,@AppName,@AppIcon,@AppDesc,@AppDlTime,@AppStateDate";
                                    sql += ",@AppFileSize,@AppRpLevel,@CateId,@InterfereSeat,@ExcellentSeat)";
                                }
                                targetCmd.CommandText = sql;
                                // The key is taken from the value already read. Every other value
                                // is passed on as the source reader returned it, so a null column
                                // reaches the target as DBNull.
                                targetCmd.Parameters.Add(new SQLiteParameter("@TemplateId", DbType.Int32) { Value = templateId });
                                targetCmd.Parameters.Add(new SQLiteParameter("@IsAppleDown", DbType.String) { Value = sourceReader["IsAppleDown"] });
                                targetCmd.Parameters.Add(new SQLiteParameter("@AppTemplateType", DbType.String) { Value = sourceReader["AppTemplateType"] });
                                targetCmd.Parameters.Add(new SQLiteParameter("@TreePath", DbType.String) { Value = sourceReader["TreePath"] });
                                targetCmd.Parameters.Add(new SQLiteParameter("@AppName", DbType.String) { Value = sourceReader["AppName"] });
                                targetCmd.Parameters.Add(new SQLiteParameter("@AppIcon", DbType.String) { Value = sourceReader["AppIcon"] });
                                targetCmd.Parameters.Add(new SQLiteParameter("@AppDesc", DbType.String) { Value = sourceReader["AppDesc"] });
                                targetCmd.Parameters.Add(new SQLiteParameter("@AppDlTime", DbType.Int32) { Value = sourceReader["AppDlTime"] });
                                targetCmd.Parameters.Add(new SQLiteParameter("@AppStateDate", DbType.Int32) { Value = sourceReader["AppStateDate"] });
                                targetCmd.Parameters.Add(new SQLiteParameter("@AppFileSize", DbType.String) { Value = sourceReader["AppFileSize"] });
                                targetCmd.Parameters.Add(new SQLiteParameter("@AppRpLevel", DbType.String) { Value = sourceReader["AppRpLevel"] });
                                targetCmd.Parameters.Add(new SQLiteParameter("@CateId", DbType.String) { Value = sourceReader["CateId"] });
                                targetCmd.Parameters.Add(new SQLiteParameter("@InterfereSeat", DbType.Int32) { Value = sourceReader["InterfereSeat"] });
                                targetCmd.Parameters.Add(new SQLiteParameter("@ExcellentSeat", DbType.Int32) { Value = sourceReader["ExcellentSeat"] });

                                targetCmd.ExecuteNonQuery();
                            }
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                Logger.Logger.GetLogger(this).Error("handleAppTemplate异常", ex);
                // Rethrown after logging, so importing skips Commit and reports ImportFailed.
                throw ex;
            }
        }

        /// <summary>
        /// 处理应用表
        /// </summary>
        /// <param name="sourceConn"></param>
        /// <param name="targetConn"></param>
        private void handleApp(SQLiteConnection sourceConn, SQLiteConnection targetConn)
        {
            // Upserts App rows keyed on AppId and moves each app's file from the extracted folder
            // into the target folder. When an app's path changes, the old path is queued in
            // WaitForDeleteApp.
            try
            {
                using (SQLiteCommand sourceCmd = new SQLiteCommand("select * from [App]", sourceConn))
                {
                    using (SQLiteDataReader sourceReader = sourceCmd.ExecuteReader())
                    {
                        while (sourceReader.Read())
                        {
                            int appId = (int)sourceReader["AppId"];
                            string sourceAppLocalPath = sourceReader["AppLocalPath"] as string;
                            // A row is skipped entirely, with no file move and no database change,
                            // if AppLocalPath is empty or resolves outside either base folder. For
                            // example, "..\..\x.apk" escapes the base folder and fails the check.
                            if (!string.IsNullOrEmpty(sourceAppLocalPath)
                                && isPathUnder(sSourceAppDir, Path.Combine(sSourceAppDir, sourceAppLocalPath))
                                && isPathUnder(mTargetOfflineDirPath, Path.Combine(mTargetOfflineDirPath, sourceAppLocalPath)))
                            {
                                // targetExist selects update or insert. targetAppPath holds the
                                // path the target row had before this import.
                                bool targetExist = false;
                                string targetAppPath = null;
                                //如果数据库中连接该数据则为更新，否则为插入操作
                                using (SQLiteCommand targetCmd = new SQLiteCommand("select * from App where appid =" + appId, targetConn))
                                {
                                    using (SQLiteDataReader targetReader = targetCmd.ExecuteReader())
                                    {
                                        if (targetReader.Read())
                                        {
                                            // Only the first matching row is read, and its old
                                            // path is kept for the comparison below.
                                            targetExist = true;
                                            targetAppPath = targetReader["AppLocalPath"] as string;//旧离线平台旧存储的App路径
                                        }
                                    }
                                }

                                //路径变了记录下来
                                if (!string.IsNullOrEmpty(targetAppPath) && !(sourceAppLocalPath.Equals(targetAppPath, StringComparison.OrdinalIgnoreCase)))
                                {
                                    // The old file is not removed here. Its path is only recorded
                                    // when the old path is not empty and differs from the new one,
                                    // ignoring case.
                                    using (SQLiteCommand targetCmd = new SQLiteCommand("insert into [WaitForDeleteApp](AppId,AppLocalPath) values(@AppId,@AppLocalPath)", targetConn))
                                    {
                                        targetCmd.Parameters.Add(new SQLiteParameter("@AppId", DbType.Int32) { Value = appId });
                                        targetCmd.Parameters.Add(new SQLiteParameter("@AppLocalPath", DbType.String) { Value = targetAppPath });
                                        targetCmd.ExecuteNonQuery();
                                    }
                                }

                                // Both ends use the same relative path, so an app keeps its
                                // sub-folder layout when moved into the target folder.
                                string sourceAppPath = Path.Combine(sSourceAppDir, sourceAppLocalPath);//新离线平台App源目录
                                string targetPath = Path.Combine(mTargetOfflineDirPath, sourceAppLocalPath);//旧离线平台App目目目录

                                //移动App
                                if (File.Exists(sourceAppPath))
                                {
                                    // Creates any missing parent folders before the copy. Copying
                                    // with overwrite and then deleting the source acts as a move
                                    // that also works across drives.
                                    Directory.CreateDirectory(Path.GetDirectoryName(targetPath));
                                    File.Copy(sourceAppPath, targetPath, true);
                                    File.Delete(sourceAppPath);
                                }

                                // The row is written even when the app file was absent from the
                                // extracted folder.
                                using (SQLiteCommand targetCmd = new SQLiteCommand(targetConn))
                                {
                                    //AppId,ModelId,TemplateId,AppName,MD5,AppSize,AppLocalPath,AppVersion,AppMatch,AppRate,PackageName
                                    string sql = null;
                                    if (targetExist)
                                    {
                                        sql = "update [App] set ModelId=@ModelId,TemplateId=@TemplateId,AppName=@AppName";
                                        sql += ",MD5=@MD5,AppSize=@AppSize,AppLocalPath=@AppLocalPath,AppVersion=@AppVersion,AppMatch=@AppMatch,AppRate=@AppRate";
                                        sql += ",PackageName=@PackageName where AppId=@AppId";
                                    }
                                    else
                                    {
                                        sql = "insert into [App](AppId,ModelId,TemplateId,AppName,MD5,AppSize,AppLocalPath,AppVersion,AppMatch,AppRate,PackageName)";
                                        sql += "values(@AppId,@ModelId,@TemplateId,@AppName,@MD5,@AppSize,@AppLocalPath,@AppVersion,@AppMatch";
                                        sql += ",@AppRate,@PackageName)";
                                    }
                                    targetCmd.CommandText = sql;
                                    targetCmd.Parameters.Add(new SQLiteParameter("@AppId", DbType.Int32) { Value = appId });
                                    targetCmd.Parameters.Add(new SQLiteParameter("@ModelId", DbType.Int32) { Value = sourceReader["ModelId"] });
                                    targetCmd.Parameters.Add(new SQLiteParameter("@TemplateId", DbType.Int32) { Value = sourceReader["TemplateId"] });
                                    targetCmd.Parameters.Add(new SQLiteParameter("@AppName", DbType.String) { Value = sourceReader["AppName"] });
                                    targetCmd.Parameters.Add(new SQLiteParameter("@MD5", DbType.String) { Value = sourceReader["MD5"] });
                                    targetCmd.Parameters.Add(new SQLiteParameter("@AppSize", DbType.String) { Value = sourceReader["AppSize"] });
                                    targetCmd.Parameters.Add(new SQLiteParameter("@AppLocalPath", DbType.String) { Value = sourceReader["AppLocalPath"] });
                                    targetCmd.Parameters.Add(new SQLiteParameter("@AppVersion", DbType.String) { Value = sourceReader["AppVersion"] });
                                    targetCmd.Parameters.Add(new SQLiteParameter("@AppMatch", DbType.Int32) { Value = sourceReader["AppMatch"] });
                                    targetCmd.Parameters.Add(new SQLiteParameter("@AppRate", DbType.String) { Value = sourceReader["AppRate"] });
                                    targetCmd.Parameters.Add(new SQLiteParameter("@PackageName", DbType.String) { Value = sourceReader["PackageName"] });

                                    targetCmd.ExecuteNonQuery();
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Logger.GetLogger(this).Error("handleApp异常", ex);
                // Rethrown so the transaction in importing is never committed.
                throw ex;
            }
        }

        /// <summary>
        /// 判断路径是否位于指定目录之下
        /// </summary>
        /// <param name="baseDir"></param>
        /// <param name="path"></param>
        /// <returns></returns>
        private static bool isPathUnder(string baseDir, string path)
        {
            // A trailing separator is forced onto the base path, so "C:\App" does not match
            // "C:\AppX\f". An empty baseDir is treated as the current folder.
            string fullBase = Path.GetFullPath(string.IsNullOrEmpty(baseDir) ? "." : baseDir)
                .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            // GetFullPath collapses ".." segments, so "C:\App\..\x" becomes "C:\x" before the
            // prefix test.
            string fullPath = Path.GetFullPath(path);
            // Case-insensitive, as Windows paths are. The base folder itself, with no file part,
            // does not start with the base plus separator, so it returns false.
            return fullPath.StartsWith(fullBase, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// 处理用户与星级表
        /// </summary>
        /// <param name="sourceConn"></param>
        /// <param name="targetConn"></param>
        private void handleUserExtInfo(SQLiteConnection sourceConn, SQLiteConnection targetConn)
        {
            // Replaces rows per account. Every target row whose Account appears in the source is
            // deleted, then every source row is inserted. Accounts found only in the target keep
            // their rows.
            try
            {
                //先清空目标用户星级表
                StringBuilder sb = new StringBuilder();
                // One numbered parameter per distinct account, bound to the single delete
                // statement built below.
                List<SQLiteParameter> accountParams = new List<SQLiteParameter>();
                using (SQLiteCommand sourceCmd = new SQLiteCommand("select distinct Account from UserExtInfo", sourceConn))
                {
                    using (SQLiteDataReader sourceReader = sourceCmd.ExecuteReader())
                    {
                        while (sourceReader.Read())
                        {
                            string account = sourceReader["Account"] as string;
                            // With three accounts this builds "delete from UserExtInfo where
                            // Account =@Account0 or Account =@Account1 or Account =@Account2 ".
                            // The trailing space keeps the clauses apart.
                            string paramName = "@Account" + accountParams.Count;
                            // A null source account becomes an empty string, so it matches target
                            // rows with an empty Account and not rows with a null one.
                            accountParams.Add(new SQLiteParameter(paramName, DbType.String) { Value = account ?? string.Empty });
                            if (sb.Length != 0)
                            {
                                sb.Append("or Account =" + paramName + " ");
                            }
                            else
                            {
                                sb.Append("delete from UserExtInfo where Account =" + paramName + " ");
                            }
                        }
                    }
                }

                // When the source table is empty, nothing is deleted and the insert loop below
                // adds nothing.
                if (sb.Length != 0)
                {
                    using (SQLiteCommand targetCmd = new SQLiteCommand(sb.ToString(), targetConn))
                    {
                        targetCmd.Parameters.AddRange(accountParams.ToArray());
                        targetCmd.ExecuteNonQuery();
                    }
                }

                //Account,TemplateId,InterfereSeat,ExcellentSeat
                //导入
                using (SQLiteCommand sourceCmd = new SQLiteCommand("select * from UserExtInfo", sourceConn))
                {
                    using (SQLiteDataReader sourceReader = sourceCmd.ExecuteReader())
                    {
                        // Plain inserts with no existence check. Duplicates within the source are
                        // inserted as they are.
                        while (sourceReader.Read())
                        {
                            using (SQLiteCommand targetCmd = new SQLiteCommand(targetConn))
                            {
                                string sql = null;

                                sql = "insert into [UserExtInfo](Account,TemplateId,InterfereSeat,ExcellentSeat)";
                                sql += "values(@Account,@TemplateId,@InterfereSeat,@ExcellentSeat)";

                                targetCmd.CommandText = sql;
                                targetCmd.Parameters.Add(new SQLiteParameter("@Account", DbType.String) { Value = sourceReader["Account"] });
                                targetCmd.Parameters.Add(new SQLiteParameter("@TemplateId", DbType.Int32) { Value = sourceReader["TemplateId"] });
                                targetCmd.Parameters.Add(new SQLiteParameter("@InterfereSeat", DbType.Int32) { Value = sourceReader["InterfereSeat"] });
                                targetCmd.Parameters.Add(new SQLiteParameter("@ExcellentSeat", DbType.Int32) { Value = sourceReader["ExcellentSeat"] });

                                targetCmd.ExecuteNonQuery();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Logger.GetLogger(this).Error("handleUserExInfo异常", ex);
                // Rethrown so the whole merge is abandoned.
                throw ex;
            }
        }
        /// <summary>
        /// 处理套装表
        /// </summary>
        /// <param name="sourceConn"></param>
        /// <param name="targetConn"></param>
        private void handlePackApp(SQLiteConnection sourceConn, SQLiteConnection targetConn, string tableName)
        {
            // Replaces the whole table named by tableName. The name is joined straight into the
            // SQL text, so it must be a known table name, as the two callers in importing pass.
            try
            {
                //先清空目标表
               using (SQLiteCommand targetCmd = new SQLiteCommand("delete from " + tableName, targetConn))
                    {
                        targetCmd.ExecuteNonQuery();
                    }

                //CateId,PackId,name,dlTime,capacity,date
                //导入
                using (SQLiteCommand sourceCmd = new SQLiteCommand("select * from " + tableName, sourceConn))
                {
                    using (SQLiteDataReader sourceReader = sourceCmd.ExecuteReader())
                    {
                        while (sourceReader.Read())
                        {
                            using (SQLiteCommand targetCmd = new SQLiteCommand(targetConn))
                            {
                                string sql = null;

                                // The table name is bracketed in the insert, while the delete and
                                // select above use it bare.
                                sql = "insert into [" + tableName + "](CateId,PackId,name,dlTime,capacity,date)";
                                sql += "values(@CateId,@PackId,@name,@dlTime,@capacity,@date)";

                                targetCmd.CommandText = sql;
                                targetCmd.Parameters.Add(new SQLiteParameter("@CateId", DbType.String) { Value = sourceReader["CateId"] });
                                targetCmd.Parameters.Add(new SQLiteParameter("@PackId", DbType.Int32) { Value = sourceReader["PackId"] });
                                targetCmd.Parameters.Add(new SQLiteParameter("@name", DbType.String) { Value = sourceReader["name"] });
                                targetCmd.Parameters.Add(new SQLiteParameter("@dlTime", DbType.Int32) { Value = sourceReader["dlTime"] });
                                targetCmd.Parameters.Add(new SQLiteParameter("@capacity", DbType.String) { Value = sourceReader["capacity"] });
                                targetCmd.Parameters.Add(new SQLiteParameter("@date", DbType.String) { Value = sourceReader["date"] });

                                targetCmd.ExecuteNonQuery();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Logger.GetLogger(this).Error("handlePackApp异常", ex);
                // Rethrown so importing skips Commit.
                throw ex;
            }
        }

        /// <summary>
        /// 处理套装软件表
        /// </summary>
        /// <param name="sourceConn"></param>
        /// <param name="targetConn"></param>
        private void handlePackAppTemplate(SQLiteConnection sourceConn, SQLiteConnection targetConn, string tableName)
        {
            // Same full-replace pattern as handlePackApp, used for the pack template tables.
            try
            {
                //先清空目标表
                using (SQLiteCommand targetCmd = new SQLiteCommand("delete from " + tableName, targetConn))
                {
                    targetCmd.ExecuteNonQuery();
                }

                //PackId,templateId,seat,show
                //导入
                using (SQLiteCommand sourceCmd = new SQLiteCommand("select * from " + tableName, sourceConn))
                {
                    using (SQLiteDataReader sourceReader = sourceCmd.ExecuteReader())
                    {
                        while (sourceReader.Read())
                        {
                            using (SQLiteCommand targetCmd = new SQLiteCommand(targetConn))
                            {
                                string sql = null;

                                sql = "insert into [" + tableName + "](PackId,templateId,seat,show)";
                                sql += "values(@PackId,@templateId,@seat,@show)";

                                targetCmd.CommandText = sql;
                                targetCmd.Parameters.Add(new SQLiteParameter("@PackId", DbType.Int32) { Value = sourceReader["PackId"] });
                                targetCmd.Parameters.Add(new SQLiteParameter("@templateId", DbType.Int32) { Value = sourceReader["templateId"] });
                                targetCmd.Parameters.Add(new SQLiteParameter("@seat", DbType.Int32) { Value = sourceReader["seat"] });
                                targetCmd.Parameters.Add(new SQLiteParameter("@show", DbType.String) { Value = sourceReader["show"] });

                                targetCmd.ExecuteNonQuery();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Logger.GetLogger(this).Error("handlePackAppTemplate异常", ex);
                // Rethrown so importing skips Commit.
                throw ex;
            }
        }

        /// <summary>
        /// 处理套装功能扩展表
        /// </summary>
        /// <param name="sourceConn"></param>
        /// <param name="targetConn"></param>
        private void handlePackExtInfo(SQLiteConnection sourceConn, SQLiteConnection targetConn)
        {
            // Full replace of PackExtInfo. These columns are bound as Int64, unlike the Int32 used
            // in the other tables.
            try
            {
                //先清空目标表
                using (SQLiteCommand targetCmd = new SQLiteCommand("delete from [PackExtInfo]", targetConn))
                {
                    targetCmd.ExecuteNonQuery();
                }

                using (SQLiteCommand sourceCmd = new SQLiteCommand("select * from [PackExtInfo]", sourceConn))
                {
                    using (SQLiteDataReader sourceReader = sourceCmd.ExecuteReader())
                    {
                        while (sourceReader.Read())
                        {
                            using (SQLiteCommand targetCmd = new SQLiteCommand(targetConn))
                            {
                                string sql = null;
                                //PackId,Category,Pos,ModelId,UpdateTime
                                sql = "insert into [PackExtInfo](PackId,Category,Pos,ModelId,UpdateTime) ";
                                sql += "values(@PackId,@Category,@Pos,@ModelId,@UpdateTime)";

                                targetCmd.CommandText = sql;
                                targetCmd.Parameters.Add(new SQLiteParameter("@PackId", DbType.Int64) { Value = sourceReader["PackId"] });
                                // The value is read from a column looked up as "category" and
                                // written to the target column Category.
                                targetCmd.Parameters.Add(new SQLiteParameter("@Category", DbType.String) { Value = sourceReader["category"] });
                                targetCmd.Parameters.Add(new SQLiteParameter("@Pos", DbType.Int64) { Value = sourceReader["Pos"] });
                                targetCmd.Parameters.Add(new SQLiteParameter("@ModelId", DbType.String) { Value = sourceReader["ModelId"] });
                                targetCmd.Parameters.Add(new SQLiteParameter("@UpdateTime", DbType.String) { Value = sourceReader["UpdateTime"] });

                                targetCmd.ExecuteNonQuery();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Logger.GetLogger(this).Error("handlePackExtInfo异常", ex);
                // Rethrown so importing skips Commit.
                throw ex;
            }
        }

        /// <summary>
        /// 更新静默数据
        /// </summary>
        private void updateSilentData()
        {
            // Passed to SQLiteDBHelper together with the SData.db path. How it is used to open the
            // database is decided inside that helper.
            string key = "PLACEHOLDER_SILENT_DB_KEY";
            try
            {
                SQLiteDBHelper helper = new SQLiteDBHelper(sSourceSilentDbPath, key);
                using (SQLiteConnection conn = helper.CreateSQLiteConnection())
                {
                    conn.Open();

                    using (SQLiteCommand cmd = new SQLiteCommand("select * from KeyValueTable", conn))
                    {
                        using (SQLiteDataReader reader = cmd.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                // Each row maps a platform key to a value that is handed to
                                // SilentDataManager.
                                string type = reader["Key"] as string;
                                string value = reader["Value"] as string;

                                //atype为Android和Iphone
                                if (type.Equals("Android", StringComparison.OrdinalIgnoreCase))
                                {
                                    SilentDataManager.Instance.InsertOrUpdateSilentaData(SilentDataManager.AppType.Android, value);
                                }
                                else
                                {
                                    SilentDataManager.Instance.InsertOrUpdateSilentaData(SilentDataManager.AppType.Iphone, value);
                                }
                            }
                        }
                    }
                }

                //删除静默数据
                try
                {
                    // Removed only after every row was handed over. A failed delete is ignored.
                    File.Delete(sSourceSilentDbPath);
                }
                catch (Exception)
                {

                }
            }
            catch (Exception ex)
            {
                // Logged and not rethrown, so importing cannot see that this failed.
                Logger.Logger.GetLogger(this).Error("updateSilentData异常", ex);
            }
        }

        /// <summary>
        /// 重试
        /// </summary>
        /// <returns></returns>
        public bool Retry()
        {

            // Resumes at the step that failed and reuses the same worker loop. Any state other
            // than the four failures returns false and starts nothing.
            switch (mTaskStatus)
            {
                case TaskStatus.SearchFailed:
                    {
                        // Marks the run as busy, so ImportOfflineApp refuses to start while the
                        // resumed run is active.
                        Interlocked.Exchange(ref mWorkingFlag, 1);
                        mTaskStatus = TaskStatus.Searching;
                        import();
                        return true;
                    }
                case TaskStatus.CopyFailed:
                    {
                        Interlocked.Exchange(ref mWorkingFlag, 1);
                        // Resumes at Copying in a new closure, where packagePath starts null.
                        mTaskStatus = TaskStatus.Copying;
                        import();
                        return true;
                    }
                case TaskStatus.ExtractFailed:
                    {
                        Interlocked.Exchange(ref mWorkingFlag, 1);
                        // Resumes at Extracting, reading the sTargetPackagePath set by the last
                        // copy.
                        mTaskStatus = TaskStatus.Extracting;
                        import();
                        return true;
                    }
                case TaskStatus.ImportFailed:
                    {
                        Interlocked.Exchange(ref mWorkingFlag, 1);
                        // importing recopies the target app.db, so the merge starts again from the
                        // target's current database.
                        mTaskStatus = TaskStatus.Importing;
                        import();
                        return true;
                    }
                default:
                    return false;
            }
        }


        /// <summary>
        /// 递归移动目录
        /// </summary>
        /// <param name="curSourcePath"></param>
        /// <param name="sourceRootPath"></param>
        /// <param name="targetRootPath"></param>
        private void moveDirectory(string curSourcePath, string sourceRootPath, string targetRootPath)
        {

            // Moves files one by one, then recurses into subfolders while keeping the same two
            // roots, so each file keeps its path relative to sourceRootPath. Emptied source
            // folders are left in place.
            foreach (string sourceFilePath in Directory.GetFiles(curSourcePath))
            {
                try
                {
                    // Strips "root\" from the file path. For root "...\App\icon" and file
                    // "...\App\icon\a\b.png", the result is "a\b.png", which is then joined to the
                    // target root.
                    string targetPath = sourceFilePath.Replace(sourceRootPath + "\\", "");
                    targetPath = Path.Combine(targetRootPath, targetPath);

                    // Creates nested target folders on demand.
                    Directory.CreateDirectory(Path.GetDirectoryName(targetPath));

                    File.Copy(sourceFilePath, targetPath, true);
                    // A file whose copy or delete fails is skipped silently and may stay in the
                    // source folder.
                    File.Delete(sourceFilePath);
                }
                catch (Exception)
                {

                }

            }

            foreach (string sourceDirPath in Directory.GetDirectories(curSourcePath))
            {
                moveDirectory(sourceDirPath, sourceRootPath, targetRootPath);
            }
        }

        /// <summary>
        /// 删除目录
        /// </summary>
        /// <param name="dirPath"></param>
        private void deleteDirectory(string dirPath)
        {

            // Empties dirPath recursively and keeps dirPath itself. Each file gets five delete
            // attempts, 100 ms apart. The counter goes 0, 1, 2, 3, 4, and the fifth failure
            // rethrows.
            foreach (string sourceFilePath in Directory.GetFiles(dirPath))
            {
                int deleteFileCount = 0;
                while (true)
                {
                    try
                    {
                        // A file that has already gone counts as deleted.
                        if (File.Exists(sourceFilePath))
                        {
                            File.Delete(sourceFilePath);
                        }
                        break;
                    }
                    catch (Exception ex)
                    {
                        if (deleteFileCount > 3)
                        {
                            throw ex;
                        }
                        deleteFileCount++;
                        Thread.Sleep(100);
                    }
                }
            }

            foreach (string sourceDirPath in Directory.GetDirectories(dirPath))
            {
                // Empties the subfolder first, because the non-recursive Directory.Delete below
                // fails on a folder that still has contents.
                deleteDirectory(sourceDirPath);
                int deleteDirCount = 0;
                while (true)
                {
                    try
                    {
                        if (Directory.Exists(sourceDirPath))
                        {
                            // Same retry count as for files. Giving up throws, and the exception
                            // travels up through every level of the recursion.
                            Directory.Delete(sourceDirPath, false);
                        }
                        break;
                    }
                    catch (Exception ex)
                    {
                        if (deleteDirCount > 3)
                        {
                            throw ex;
                        }
                        deleteDirCount++;
                        Thread.Sleep(100);
                    }
                }
            }
        }

        /// <summary>
        /// Raised on the pool thread that runs the state machine. A handler that updates a UI must
        /// switch to the UI thread itself.
        /// </summary>
        public event EventHandler<StatusChangedEventArgs> StatusChanged;
        protected void OnStatusChanged(StatusChangedEventArgs e)
        {
            // With no subscriber the event is skipped, so the worker runs without listeners.
            if (StatusChanged != null)
            {
                StatusChanged(this, e);
            }
        }

        /// <summary>
        /// Waiting is the default value of mTaskStatus before any run. In the worker loop it
        /// matches no case and ends the loop silently.
        /// </summary>
        public enum TaskStatus
        {
            /// <summary>
            /// 等候
            /// </summary>
            Waiting,
            /// <summary>
            /// 搜索
            /// </summary>
            Searching,
            /// <summary>
            /// 搜索失败
            /// </summary>
            SearchFailed,
            /// <summary>
            /// 复制中
            /// </summary>
            Copying,
            /// <summary>
            /// 拷贝失败
            /// </summary>
            CopyFailed,
            /// <summary>
            /// 解压中
            /// </summary>
            Extracting,
            /// <summary>
            /// 解压失败
            /// </summary>
            ExtractFailed,
            /// <summary>
            /// 导入中
            /// </summary>
            Importing,
            /// <summary>
            /// 导入成功
            /// </summary>
            ImportSucceeded,
            /// <summary>
            /// 导入失败
            /// </summary>
            ImportFailed
        }


        /// <summary>
        /// Payload of StatusChanged. Error is set only by the failure states.
        /// </summary>
        public class StatusChangedEventArgs : EventArgs
        {
            public TaskStatus Status { get; private set; }
            public string Error { get; private set; }
            /// <summary>
            /// error defaults to null for progress events and for ImportSucceeded.
            /// </summary>
            public StatusChangedEventArgs(TaskStatus status, string error = null)
            {
                Status = status;
                Error = error;
            }
        }
    }
}
