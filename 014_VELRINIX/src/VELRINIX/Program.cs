using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using DynaimicInterface;
using DynaimicInterface.SolidTaskUtils;
using Newtonsoft.Json;
using Tools;

namespace VELRINIX
{
    internal static class Program
    {
        /// <summary>
        /// Runs the public static method of that name (the first found in this assembly) on the
        /// thread pool with the given arguments; a name no type holds is only logged.
        /// </summary>
        public static void InvokeStaticMethodInBackground(string methodName, object[] args)
        {
            ThreadPool.QueueUserWorkItem(o =>
            {
                try
                {
                    foreach (Type type in typeof(Program).Assembly.GetTypes())
                    {
                        MethodInfo method = type.GetMethod(methodName, BindingFlags.Public | BindingFlags.Static);
                        if (method != null)
                        {
                            method.Invoke(null, args);
                            return;
                        }
                    }
                    Logger.Logger.GetLogger(typeof(Program)).Error("InvokeStaticMethodInBackground: no method " + methodName);
                }
                catch (Exception e)
                {
                    Logger.Logger.GetLogger(typeof(Program)).Error("InvokeStaticMethodInBackground: " + methodName, e);
                }
            });
        }

        /// <summary>
        /// 导入的应用(序列化的 NewTask 列表)作为已下载的应用加入任务管理器，等待安装；
        /// 已在队列中的(同一MD5)不再重复加入
        /// </summary>
        public static void State_AddInstallCustomAppTask(string tasksJson, int index, string from)
        {
            Logger.Logger.GetLogger(typeof(Program)).Info("State_AddInstallCustomAppTask: " + from);
            ITaskManager taskManager = DynamicFactory.TaskManager();
            foreach (NewTask task in JsonConvert.DeserializeObject<List<NewTask>>(tasksJson))
            {
                // The imported file is already here: an app task whose download is done.
                task.TaskType = NewTask.DownloadTaskType.Tasking;
                task.SetDownloadStatus(NewTask.DownloadTaskStatus.DownloadSucceeded);
                NewTask resultTask;
                taskManager.InsertDownloadedTaskByExternalApp(index, task, out resultTask);
                taskManager.AddWaitingInstallTaskByExternalApp(resultTask, out resultTask);
            }
        }
    }
}
