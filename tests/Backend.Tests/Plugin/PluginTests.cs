using System;
using System.IO;
using Newtonsoft.Json.Linq;
using VELRINIX;
using Xunit;

namespace Backend.Tests.Plugin
{
    /// <summary>
    /// The page's jobs through FunctionLibrary.ReflectionInvoke, as the browser shell passes them;
    /// the answers come back as return values and as the scripts the plug-in runs in the page.
    /// </summary>
    [Collection("Plugin")]
    public class PluginTests
    {
        private readonly PluginFixture f;

        public PluginTests(PluginFixture fixture)
        {
            f = fixture;
        }

        /// <summary>The result envelope the page reads: [{"success":"true","dataInfo":...}].</summary>
        private static JToken Data(string json, bool success = true)
        {
            JObject result = (JObject)JArray.Parse(json)[0];
            Assert.Equal(success ? "true" : "false", (string)result["success"]);
            return result["dataInfo"];
        }

        [Fact]
        public void TheShellStartsThePluginAndCallsThePagesMethods()
        {
            Assert.Equal("True", f.Plugin.Eval(p => FunctionLibrary.Initialized.ToString()));
            Assert.Equal("file:///html/PC/DRATENIX/app.html", f.Plugin.Eval(p => p.Library.GetUiIndexFile()));
            Assert.Contains("GetMobileStatus : function", f.Plugin.Eval(p => FunctionLibrary.GetJavascriptExtensionText("VELRINIX")));
            Assert.Equal("", f.Plugin.Call("NoSuchFunction"));
        }

        [Fact]
        public void GetMobileStatusSaysNoPhoneIsConnected()
        {
            f.Plugin.Call("GetMobileStatus", "onStatus");
            Assert.Equal("2", (string)Data(f.Plugin.Js("onStatus"))["connectResult"]);
        }

        [Fact]
        public void LocalStorageKeepsAValue()
        {
            f.Plugin.Call("SetLocalStorage", "FilterPhones", "138", "onSet");
            Data(f.Plugin.Js("onSet"));
            f.Plugin.Call("GetLocalStorage", "FilterPhones", "onGet");
            // The value's key in the answer is a hidden string (empty here).
            Assert.Equal("138", (string)Data(f.Plugin.Js("onGet"))[""]);
        }
    }
}
