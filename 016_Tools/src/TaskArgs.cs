using System;
using System.Collections.Generic;

namespace Tools
{
    /// <summary>
    /// 单个任务的事件参数
    /// </summary>
    public class TaskArgs : EventArgs
    {
        public NewTask Task { get; private set; }

        public TaskArgs(NewTask task)
        {
            Task = task;
        }
    }

    /// <summary>
    /// 多个任务的事件参数（如一次上报的所有下载中任务）
    /// </summary>
    public class TasksArgs : EventArgs
    {
        public List<NewTask> Tasks { get; private set; }

        public TasksArgs(List<NewTask> tasks)
        {
            Tasks = tasks;
        }
    }

    /// <summary>
    /// 检测到旧应用（MD5与目标不同）而被拒绝的任务
    /// </summary>
    public class CheckOldAppResultEventArgs : EventArgs
    {
        public List<string> TaskIdList { get; private set; }

        public CheckOldAppResultEventArgs(List<string> taskIdList)
        {
            TaskIdList = taskIdList;
        }
    }
}
