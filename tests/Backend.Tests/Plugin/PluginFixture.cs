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
            string config = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".config");
            File.WriteAllText(config, "<configuration><appSettings>"
                + "<add key='loginConfigUrl' value='http://" + Web.Server + "/xml/ServerTest.xml' />"
                + "<add key='upgradeServer' value='" + Web.Server + "/welralix/api/update/pubapi/checkupdate' />"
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
        }
    }

    /// <summary>
    /// The shell's side in the plug-in's AppDomain: FunctionLibrary initialised with a browser that
    /// records every script the plug-in runs in the page.
    /// </summary>
    public sealed class PluginSide : MarshalByRefObject, IBrowserContext
    {
        public readonly FunctionLibrary Library = new FunctionLibrary();
        private readonly BlockingCollection<string> scripts = new BlockingCollection<string>();

        public PluginSide()
        {
            Library.Initialize("", this);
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

        /// <summary>The first argument of the next call of window.function(...), other scripts skipped.</summary>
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

        /// <summary>Reads the client's state in the plug-in's AppDomain.</summary>
        public string Eval(Func<PluginSide, string> read)
        {
            return read(this);
        }

        public void ExecuteJavaScript(string jsCode)
        {
            scripts.Add(jsCode);
        }

        public void SetWindowResource(WindowResourceType resourceType, string iconPath, string displayName)
        {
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
