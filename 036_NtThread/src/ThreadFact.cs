using System;
using System.Threading;

namespace Nt.Thread
{
    /// <summary>
    /// The job is queued from the constructor, so it may already be running before the caller gets
    /// the instance back. Any exception thrown by the job is caught and logged.
    /// </summary>
    public class ThreadFact<T>
    {
        private T obj;
        private Action<T> start;
        private String groupName;
        public T Obj { get { return obj; } set { obj = value; } }
        public Action<T> Start { get { return start; } set { start = value; } }
        public ThreadFact(Action<T> _start, T _obj,String GroupName)
        {
            Start = _start;
            ThreadPool.QueueUserWorkItem((ar) =>
            {
                try
                {
                    // Runs with the constructor argument, so later changes to Obj never reach the
                    // job. GroupName is not set by the constructor and stays null.
                    Start(_obj);
                }
                catch (Exception e)
                {
                    //写日志
                    Logger.Logger.GetLogger(this).Error("线程出错" + e.Message);
                }
            });
        }
        public String GroupName { get { return groupName; } set { groupName = value; } }
    }
}
