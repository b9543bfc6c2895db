/*
 * Plain data holder that Newtonsoft.Json fills from the auto-click settings JSON. Each
 * JsonProperty name must match the key the service sends. All values are kept as raw strings, and
 * AutoClickManager copies them into RobotConfig.
 */
using System;
using Newtonsoft.Json;

namespace ClientUtils.AutoClick
{
    public class AutoClickConfig
    {
        [JsonProperty("version")]
        public string Version { get; set; }

        [JsonProperty("autoClickType")]
        public string AutoClickType { get; set; }

        [JsonProperty("newAutoClickFile")]
        public string NewAutoClickFile { get; set; }

        [JsonProperty("newAutoClickFileMd5")]
        public string NewAutoClickFileMd5 { get; set; }

        [JsonProperty("keyWords")]
        public string KeyWords { get; set; }

        [JsonProperty("AutoClickMinitouch")]
        public string AutoClickMinitouch { get; set; }

        [JsonProperty("autoClickExclude")]
        public string AutoClickExclude { get; set; }

        [JsonProperty("silentInstallExclude")]
        public string SilentInstallExclude { get; set; }

        [JsonProperty("yunosExclude")]
        public string YunOSExclude { get; set; }

        /// <summary>
        /// A '|'-separated list of USB ids; AutoClickManager splits it into an array and skips that
        /// step when the value is null.
        /// </summary>
        [JsonProperty("usbIdExclude")]
        public string UsbIdExclude { get; set; }
    }
}
