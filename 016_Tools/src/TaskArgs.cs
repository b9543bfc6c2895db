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
}
