using System;
using System.Reflection;

namespace Backend.Tests.Programs
{
    /// <summary>Runs a program of its own through its Main, as its command line does.</summary>
    internal static class ProgramRunner
    {
        public static void Run(string assemblyName, params string[] args)
        {
            Assembly.Load(assemblyName).EntryPoint.Invoke(null, new object[] { args });
        }
    }
}
