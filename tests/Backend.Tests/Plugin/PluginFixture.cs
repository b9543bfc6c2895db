using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Adb;
using Backend.Tests.WebServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using VELRINIX;
using VELRINIX.BLL;
using Xunit;

namespace Backend.Tests.Plugin
{
    /// <summary>
    /// The plug-in as the browser shell starts it, in an AppDomain of its own (its singletons, phone
    /// managers and adb server stay out of the other tests), with app settings that point at the
    /// web-services stand-in. It is started once and closed (OnWindowClose) at the end.
    /// </summary>
    public class PluginFixture : IDisposable
    {
        public readonly WebServicesFixture Web = new WebServicesFixture();
        public readonly PluginSide Plugin;
        private readonly AppDomain domain;
        private readonly string cwd = Directory.GetCurrentDirectory();

        public PluginFixture()
        {
            // The client's timers are window timers: it needs a display.
            Display.Ensure();
            string config = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".config");
            File.WriteAllText(config, "<configuration><appSettings>"
                + "<add key='loginConfigUrl' value='http://" + Web.Server + "/xml/ServerTest.xml' />"
                + "<add key='upgradeServer' value='" + Web.Server + "/welralix/api/update/pubapi/checkupdate' />"
                + "<add key='autoClickServer' value='http://" + Web.Server + "/autoClickV1' />"
                + "</appSettings></configuration>");
            domain = AppDomain.CreateDomain("plugin", null, new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory, ConfigurationFile = config });
            Plugin = (PluginSide)domain.CreateInstanceAndUnwrap(typeof(PluginSide).Assembly.FullName, typeof(PluginSide).FullName);
        }

        public void Dispose()
        {
            Plugin.Close();
            try { AppDomain.Unload(domain); } catch (CannotUnloadAppDomainException) { }
            Directory.SetCurrentDirectory(cwd);
            Web.Dispose();
            Display.Release();
        }
    }

    /// <summary>
    /// The shell's side in the plug-in's AppDomain: FunctionLibrary initialised with a browser that
    /// records every script the plug-in runs in the page.
    /// </summary>
    public sealed class PluginSide : MarshalByRefObject, IBrowserContext
    {
        public readonly FunctionLibrary Library = new FunctionLibrary();
        private readonly List<string> scripts = new List<string>();

        public PluginSide()
        {
            Library.Initialize("", this);
            // The page logs the user in first; the task, silent, firmware and upload managers are
            // then set up five seconds later.
            Call("SetUserLoginInfo", "{\"userInfo\":{\"user\":{\"fOperUserId\":\"u1\",\"userName\":\"Ann\",\"staffCode\":\"s9\"}}}");
            FieldInfo uploader = typeof(VelrinixMainBLL).GetField("mUploader", BindingFlags.Instance | BindingFlags.NonPublic);
            for (int i = 0; i < 300 && uploader.GetValue(FunctionLibrary.VelrinixMainView) == null; i++)
            {
                Thread.Sleep(100);
            }
        }

        public override object InitializeLifetimeService()
        {
            return null;
        }

        /// <summary>The page's call as the shell passes it: [{"Function":..,"Parameters":"[..]"}].</summary>
        public string Call(string function, params object[] args)
        {
            return Library.ReflectionInvoke(JsonConvert.SerializeObject(new[] { new { Function = function, Parameters = JsonConvert.SerializeObject(args) } }));
        }

        /// <summary>The first argument of the first call of window.function(...) whose argument holds
        /// text (waits for it); the other scripts are kept for later.</summary>
        public string Js(string function, string text = "", int ms = 60000)
        {
            DateTime end = DateTime.Now.AddMilliseconds(ms);
            lock (scripts)
            {
                while (true)
                {
                    foreach (string script in scripts)
                    {
                        if (script.StartsWith("window." + function + "("))
                        {
                            string arg = (string)JArray.Parse("[" + script.Substring(function.Length + 8, script.Length - function.Length - 9) + "]")[0];
                            if (arg.Contains(text))
                            {
                                scripts.Remove(script);
                                return arg;
                            }
                        }
                    }
                    TimeSpan left = end - DateTime.Now;
                    if (left <= TimeSpan.Zero || !Monitor.Wait(scripts, left))
                    {
                        throw new TimeoutException("no call of " + function + " in " + string.Join(" ", scripts.Select(t => t.Substring(0, Math.Min(t.Length, 300)))));
                    }
                }
            }
        }

        /// <summary>Reads the client's state in the plug-in's AppDomain.</summary>
        public string Eval(Func<PluginSide, string> read)
        {
            return read(this);
        }

        public void ExecuteJavaScript(string jsCode)
        {
            lock (scripts)
            {
                scripts.Add(jsCode);
                Monitor.PulseAll(scripts);
            }
        }

        /// <summary>Kept beside the scripts as window.TaskBar("iconPath") and window.Tray("iconPath").</summary>
        public void SetWindowResource(WindowResourceType resourceType, string iconPath, string displayName)
        {
            ExecuteJavaScript("window." + resourceType + "(" + JsonConvert.SerializeObject(iconPath) + ")");
        }

        public void Close()
        {
            Library.OnWindowClose();
            // The client's adb server (started on a free port by the Android sentry).
            AdbClientCore.killServer();
            AdbClient.ConfigPort(0);
        }
    }

    [CollectionDefinition("Plugin", DisableParallelization = true)]
    public class PluginCollection : ICollectionFixture<PluginFixture>
    {
    }
}
