using System;
using System.Collections.Concurrent;
using System.IO;
using Adb;
using Backend.Tests.WebServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using VELRINIX;
using Xunit;

namespace Backend.Tests.Plugin
{
    /// <summary>
    /// The plug-in as the browser shell starts it (FunctionLibrary, Initialize with a browser that
    /// records every script), with the web-services stand-in for the downloads. The plug-in is a
    /// singleton: it is started once and closed (OnWindowClose) at the end.
    /// </summary>
    public class PluginFixture : IDisposable, IBrowserContext
    {
        public readonly WebServicesFixture Web = new WebServicesFixture();
        public readonly FunctionLibrary Library = new FunctionLibrary();
        private readonly BlockingCollection<string> scripts = new BlockingCollection<string>();

        public PluginFixture()
        {
            Library.Initialize("", this);
        }

        /// <summary>The page's call as the shell passes it: [{"Function":..,"Parameters":"[..]"}].</summary>
        public string Call(string function, params object[] args)
        {
            return Library.ReflectionInvoke(JsonConvert.SerializeObject(new[] { new { Function = function, Parameters = JsonConvert.SerializeObject(args) } }));
        }

        /// <summary>The first argument of the next call of window.function(...), skipping other scripts.</summary>
        public string Js(string function, int ms = 20000)
        {
            DateTime end = DateTime.Now.AddMilliseconds(ms);
            string script;
            while (scripts.TryTake(out script, Math.Max(0, (int)(end - DateTime.Now).TotalMilliseconds)))
            {
                if (script.StartsWith("window." + function + "("))
                {
                    return (string)JArray.Parse("[" + script.Substring(function.Length + 8, script.Length - function.Length - 9) + "]")[0];
                }
            }
            throw new TimeoutException("no call of " + function);
        }

        public void ExecuteJavaScript(string jsCode)
        {
            scripts.Add(jsCode);
        }

        public void SetWindowResource(WindowResourceType resourceType, string iconPath, string displayName)
        {
        }

        public void Dispose()
        {
            Library.OnWindowClose();
            // The client's adb server (started on a free port by the Android sentry).
            AdbClientCore.killServer();
            AdbClient.ConfigPort(0);
            Web.Dispose();
        }
    }

    [CollectionDefinition("Plugin", DisableParallelization = true)]
    public class PluginCollection : ICollectionFixture<PluginFixture>
    {
    }
}
