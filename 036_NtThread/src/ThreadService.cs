/*
 * Keeps static registries, separate for each closed type T, of pooled jobs and dedicated threads
 * made by its factory methods, and stops or queries the dedicated threads by group name. Each
 * factory builds the object, which starts its work at once, and then adds it to the list under a
 * lock on that list. StopTask(String) aborts matching threads and then removes them, while
 * TaskDeleteEnd stops them but leaves them registered, so GetTask still reports that group
 * afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Timers;

namespace Nt.Thread
{
    public class ThreadService<T>
    {
        /// <summary>
        /// Plain Lists shared by every caller of this closed generic type; Add and Remove lock the
        /// list, iteration does not.
        /// </summary>
        public static List<ThreadFact<T>> S_Task;
        public static List<ThreadControl<T>> S_Thread;
        private static System.Timers.Timer T_CheckingThread;

        static ThreadService()
        {
            S_Task = new List<ThreadFact<T>>();
            S_Thread = new List<ThreadControl<T>>();
            T_CheckingThread = new System.Timers.Timer(1000);
        }

        
        /// <summary>
        /// The job is already queued on the pool when it is added to S_Task; no method here removes
        /// entries from S_Task.
        /// </summary>
        public static ThreadFact<T> Instance(Action<T> _start,T _obj,String GroupName)
        {
            var model = new ThreadFact<T>(_start,_obj, GroupName);
            lock (S_Task)
            {
                S_Task.Add(model);
            }
            return model;
        }
        public static ThreadControl<T> InstanceControl(Action<T> _start, T _obj, String GroupName)
        {
            ThreadControl<T> model = new ThreadControl<T>(_start, _obj, GroupName);
            lock (S_Thread)
            {
                S_Thread.Add(model);
            }
            return model;
        }
        /// <summary>
        /// flg is not read; this overload always uses the AboveNormal-priority constructor.
        /// </summary>
        public static ThreadControl<T> InstanceControl(Action<T> _start, T _obj, String GroupName,Boolean flg)
        {
            ThreadControl<T> model = new ThreadControl<T>(_start, _obj, GroupName,true);
            lock (S_Thread)
            {
                S_Thread.Add(model);
            }
            return model;
        }

        /// <summary>
        /// 终止当前工作线程
        /// </summary>
        /// <param name="Key"></param>
        public static void StopTask(String Key)
        {            
            // Stops matching threads first, iterating without the lock, then removes every entry
            // with the key under the lock; with no match, nothing is stopped or removed.
            for (int i = 0; i < S_Thread.Count; i++)
            {
                if (S_Thread[i].GroupName== Key)
                {
                    S_Thread[i].StopTask();
                }
            }
            lock (S_Thread)
            {
                S_Thread.RemoveAll(item => item.GroupName == Key);
            }
        }
        /// <summary>
        /// 查询分组线程 true 未停止
        /// </summary>
        /// <param name="Key"></param>
        public static Boolean GetTask(String Key)
        {
            // Counts registered entries whose GroupName equals Key whether or not their threads
            // are still alive, so a finished thread counts until StopTask(String) removes it.
            int Count = 0;
            for (int i = 0; i < S_Thread.Count; i++)
            {
                if (S_Thread[i].GroupName == Key)
                {
                    Count = Count + 1;
                }
            }
            // True when any entry has the key.
            if (Count >= 1)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// 从线程池中回收线程
        /// </summary>
        public static void StopTask(System.Threading.Thread thread)
        {
            // Aborts and joins the thread once, unlike ThreadControl.StopTask, which loops; a null
            // or already finished thread is left alone.
            if (thread != null)
            {
                if (thread.IsAlive)
                {
                    try
                    {
                        thread.Abort();
                        thread.Join();
                        System.Threading.Thread.ResetAbort();
                    }
                    catch (Exception)
                    {
                        System.Threading.Thread.ResetAbort();
                    }
                }               
            }
        }
        /// <summary>
        /// join 新线程一定要执行完毕
        /// </summary>
        /// <param name="_start"></param>
        /// <param name="_obj"></param>
        /// <param name="GroupName"></param>
        public static void CreateJoinThread(Action<T> _start, T _obj, String GroupName)
        {
             // Blocks the caller until the callback returns or the thread is aborted; the entry
             // stays in S_Thread afterwards.
             var thread= InstanceControl(_start, _obj, GroupName);       
             thread.thread.Join();
        }

        public static void TaskDeleteEnd(String key)
        {
            // Works on a snapshot array so the loop is not disturbed by later Add or RemoveAll
            // calls; matching threads are stopped but their entries stay registered.
            ThreadControl<T>[] t = S_Thread.ToArray();
            for (int i = 0; i < t.Length; i++)
            {
                var item = t[i];
                if (item.GroupName == key)
                {
                    item.StopTask();
                }
            }
        }



    }
}
