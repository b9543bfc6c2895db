using System;
using System.Collections.Generic;
using Logger;
using System.Security.Cryptography.X509Certificates;
using System.Linq;
using Tools.XYApi;

namespace ClientUtils
{
    //个人苹果版本的安装过程保持
    class PersionalAppleAppTool
    {
        private AppTask mTask = null;

        private int mPos = 0;

        private List<XYAppUrlInfo> mXYAppUrlInfo = new List<XYAppUrlInfo>();

        public PersionalAppleAppTool(AppTask task)
        {
            mTask = task;
        }

        //安装其他的待安装包
        public void InstallOtherApp( bool isJailbreak, string udid, string cert=null)
        {
            // Sources are fetched only while the list is empty, so a null result or one with none
            // of the three keys leaves it empty, and the next call fetches again.
            if(mXYAppUrlInfo.Count == 0)
            {
                var list = XYZSWebApi.GetAppAllDownloadInfo(mTask.PackageName, cert, udid, null);
                if(list != null )
                {
                    // The insertion order jailbreak, sign, app is the order the loop below walks.
                    if (list.ContainsKey("jailbreak"))
                    {
                        mXYAppUrlInfo.Add(list["jailbreak"]);
                    }
                    if (list.ContainsKey("sign"))
                    {
                        mXYAppUrlInfo.Add(list["sign"]);
                    }
                    if (list.ContainsKey("app"))
                    {
                        mXYAppUrlInfo.Add(list["app"]);
                    }
                }
            }

            // Wraps back to the first source once every entry has been consumed.
            if(mPos >= mXYAppUrlInfo.Count)
            {
                mPos = 0;
            }


            XYAppUrlInfo info = null;

            // mPos advances with each step. Without a jailbreak match the walk runs to the end,
            // keeping the last entry and leaving mPos at Count.
            for (int i = mPos; i < mXYAppUrlInfo.Count; ++i)
            {
                var tmpInfo = mXYAppUrlInfo[mPos];
                ++mPos;
                if (tmpInfo.Type.Equals("jailbreak", StringComparison.OrdinalIgnoreCase) && isJailbreak)
                {
                    info = tmpInfo;
                    break;
                }
                else
                {
                    info = tmpInfo;
                }
            }

            //找了下一个备选，那么重新更细，然后继续把任务往下推
            if(info != null)
            {
                mTask.AppURL = info.Url;
                mTask.TaskStatus = AppTask.TaskAllStatus.WaitingDownload;
                mTask.PushStatus = AppTask.PushAppStatus.Init;
            }
        }
    }
}
