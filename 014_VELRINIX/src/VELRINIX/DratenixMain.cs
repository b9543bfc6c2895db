/*
 * Boots the plugin: the constructor stores the login arguments, queues a background launch of a
 * helper executable, then builds the main view against the supplied browser context. The launch
 * runs on the thread pool, so building the view does not wait for it.
 */
using System;
using System.IO;
using VELRINIX.View;
using Logger;
using ClientUtils;
using CefDependency;
using System.Diagnostics;
using System.Threading;
namespace VELRINIX
{
    public partial class DratenixMain
    {
        public VelrinixMainView mVelrinixMainView;

        /// <summary>
        /// 启动插件: args 为外壳传来的参数(登录用), browserContext 为页面所在的浏览器
        /// </summary>
        public DratenixMain(string[] args, IBrowserContext browserContext)
        {
            MainParan.LoginArgs = args;
            InitVelrinixMainFrom(browserContext);
        }

        private void InitVelrinixMainFrom(IBrowserContext fHome)
        {
            StartMessageServer();
            // The queued launch builds an absolute path, so it does not depend on this; relative
            // paths used later resolve against the base directory.
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            mVelrinixMainView = new VelrinixMainView(fHome, null);
        }

        private void StartMessageServer()
        {
            ThreadPool.QueueUserWorkItem(delegate(object e)
            {
                VersionInfo mVersionInfo = VersionInfo.GetCurrentVersionInfo();
                DirectoryInfo drInfo = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
                // One folder above the base directory: a base of ...\App\bin\ gives
                // ...\App\VELRINIXServer8.2\cacheMessageCenter.exe. If the file is absent, nothing
                // is started or logged.
                string messageSeverPath = drInfo.Parent.FullName + @"\VELRINIXServer8.2\cacheMessageCenter.exe";
                if (File.Exists(messageSeverPath))
                {
                    ProcessStartInfo si = new ProcessStartInfo(messageSeverPath);
                    si.Arguments = " " + mVersionInfo.Name;
                    si.WindowStyle = ProcessWindowStyle.Hidden;
                    Process.Start(si);
                }
            });
        }
    }
}
