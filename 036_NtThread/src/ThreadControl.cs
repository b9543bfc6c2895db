/*
 * Wraps one dedicated background thread that runs a callback on a stored object, tagged with a
 * group name so ThreadService can find and stop it. The thread starts inside the constructor, so
 * it may be running before the instance is returned.
 */
using System;
using System.Linq;
using System.Threading;

namespace Nt.Thread
{
    public class ThreadControl<T>
    {
        public System.Threading.Thread thread;
        private T obj;
        private Action<T> start;
        private String groupName;
        public T Obj { get { return obj; } set { obj = value; } }
        public Action<T> Start { get { return start; } set { start = value; } }
        public ThreadControl(Action<T> _start, T _obj,String GroupName)
        {
            Start = _start;
            Obj = _obj;
            this.GroupName = GroupName;         
            // The lambda reads the obj field rather than _obj, so it sees whatever Obj holds when
            // the thread body runs; the ParameterizedThreadStart argument is ignored.
            thread = new System.Threading.Thread(new ParameterizedThreadStart((ar) => { _start(obj); }));
            thread.IsBackground = true;
            thread.Priority = System.Threading.ThreadPriority.Normal;
            thread.Start();
        }

        /// <summary>
        /// The priority argument's value is not read; choosing this overload alone gives
        /// AboveNormal priority.
        /// </summary>
        public ThreadControl(Action<T> _start, T _obj, String GroupName,Boolean priority)
        {
            Start = _start;
            Obj = _obj;
            this.GroupName = GroupName;
            thread = new System.Threading.Thread(new ParameterizedThreadStart((ar) => { _start(obj); }));
            thread.IsBackground = true;
            //优先级
            thread.Priority = System.Threading.ThreadPriority.AboveNormal;
            thread.Start();
        }

        public String GroupName { get { return groupName; } set { groupName = value; } }

        /// <summary>
        /// 停止线程 释放正在执行的线程
        /// </summary>
        public void StopTask()
        {
            if (thread != null)
            {
                // Repeats Abort and Join while the thread is alive; in the catch, ResetAbort
                // cancels a pending abort of the calling thread.
                while (thread.IsAlive)
                {
                    try
                    {
                        thread.Abort();
                        thread.Join();                       
                    }
                    catch (Exception)
                    {               
                        System.Threading.Thread.ResetAbort();
                    }
                }
            }
        }
    }
}
