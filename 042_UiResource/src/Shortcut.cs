using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;

using Logger;
using Microsoft.Win32;
using Tools;
using ClientUtils;

namespace UiResource
{
    public abstract class Shortcut
    {
        /// <summary>
        /// 转换快捷方式
        /// </summary>
        public void SwitchShortcut(string newShortcutName, string iconPath, string programName)
        {
#if DEBUG
            return;
#endif
            var startMenuPath = Path.Combine(ShortcutHelper.GetStartMenuPath(), programName);
            var startMenuFiles = GetStartMenuShortcutFiles(startMenuPath);
            // 用户把自己的快捷方式搞没了默认走velteza目录
            if (startMenuFiles.Count == 0)
            {
                if (programName != @"velteza")
                {
                    ThreadPool.QueueUserWorkItem(delegate(object task)
                    {
                        Logger.Logger.GetLogger(this).Info("在路径：" + startMenuPath + "找不到快捷方式文件");
                    });
                    return;
                }
                else
                {
                    startMenuPath = Path.Combine(ShortcutHelper.GetStartMenuPath(), @"velteza");
                    startMenuFiles = GetStartMenuShortcutFiles(startMenuPath);
                }
            }
            var needRenames = startMenuFiles.Where(file => Path.GetFileName(file) != newShortcutName).ToList();
            if (needRenames.Count == 0)
            {
                ThreadPool.QueueUserWorkItem(delegate(object task)
                {
                    Logger.Logger.GetLogger(this).Info("在路径：" + startMenuPath + "未找到需要改变的快捷方式文件!");
                });
                return;
            }
            // 变更快捷方式
            ChangeShortcut(newShortcutName, iconPath, startMenuPath, needRenames);
        }

        /// <summary>
        /// 变更快捷方式
        /// </summary>
        protected abstract void ChangeShortcut(string newShortcutName, string iconPath, string startMenuPath, List<string> startMenuFiles);

        /// <summary>
        /// 获取开始菜单
        /// </summary>
        /// <param name="startMenuPath"></param>
        /// <returns></returns>
        protected List<string> GetStartMenuShortcutFiles(string startMenuPath)
        {
            var startMenuFiles = new List<string>();
            if (Directory.Exists(startMenuPath))
            {
                startMenuFiles = Directory.GetFiles(startMenuPath).ToList();
            }
            return startMenuFiles;
        }

        /// <summary>
        /// 获取注册表路径
        /// </summary>
        protected string GetUninstallRegPath(string guid)
        {
            if (CheckWinVersion.Detect3264() == "64位")
            {
                return string.Format(@"HKEY_LOCAL_MACHINE\SOFTWARE\Wow6432Node\Microsoft\Windows\CurrentVersion\Uninstall\{0}\", guid);
            }
            return string.Format(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\{0}\", guid);
        }
    }

    /// <summary>
    /// 桌面快捷方式
    /// </summary>
    public class DesktopShortcut : Shortcut
    {
        /// <summary>
        /// 转换快捷方式
        /// </summary>
        protected override void ChangeShortcut(string newShortcutName, string iconPath, string startMenuPath, List<string> startMenuFiles)
        {
#if DEBUG
            return;
#endif

            try
            {
                string deskFileName = string.Empty;
                string desktopPath = ShortcutHelper.GetDesktopPath();
                string newShortcut = string.Empty;
                string newUrlFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "VelteZa.url");
                if (File.Exists(newUrlFile))
                {
                    // 创建快捷方式
                    newShortcut = ShortcutHelper.CreateShortcuts(desktopPath,
                        newShortcutName,
                        iconPath,
                        newUrlFile);
                }
                else
                {
                    // 创建快捷方式
                    newShortcut = ShortcutHelper.CreateShortcuts(desktopPath,
                        newShortcutName,
                        iconPath,
                        AppDomain.CurrentDomain.BaseDirectory + VersionInfo.GetCurrentVersionInfo().Name);
                }
                if (File.Exists(newShortcut))
                {
                    Logger.Logger.GetLogger(this).Info("新的桌面快捷方式创建成功：" + newShortcut);
                    var oldShortcuts = startMenuFiles.Where(file => Path.GetFileName(file).Contains(@".url")).ToList();
                    foreach (var file in oldShortcuts)
                    {
                        deskFileName = Path.GetFileName(file).Replace(@".url", "");
                        var oldShortcut = Path.Combine(desktopPath, deskFileName);
                        if (File.Exists(oldShortcut) && newShortcut != oldShortcut)
                        {
                            Logger.Logger.GetLogger(this).Info("删除需要替换的桌面快捷方式：" + oldShortcut);
                            File.Delete(oldShortcut);
                        }
                    }
                    ShortcutHelper.DeskRefresh();
                }
                else
                {
                    Logger.Logger.GetLogger(this).Info("新的桌面快捷方式创建失败，或者已经存在：" + newShortcut);
                }
            }
            catch (Exception ex)
            {
                Logger.Logger.GetLogger(this).Error("添加桌面快捷方式失败!", ex);
            }
        }
    }
}
