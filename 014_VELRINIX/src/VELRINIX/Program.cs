using System;
using System.Reflection;
using System.Threading;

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
    }
}
