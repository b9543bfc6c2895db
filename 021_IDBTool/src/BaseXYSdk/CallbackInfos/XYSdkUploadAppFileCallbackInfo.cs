using Newtonsoft.Json;

namespace IDBTool.BaseXYSdk.CallbackInfos
{
    /// <summary>
    /// 使用XYSDK主动上传ipa文件的回调
    /// </summary>
    public class XYSdkUploadAppFileCallbackInfo : XYSdkBaseCallbackInfo
    {
        /// <summary>
        /// ipa包应用bundleid
        /// </summary>
        [JsonProperty("appbundleid")]
        public string AppBundleId { get; set; }
        /// <summary>
        /// ipa支持的ios系统版本
        /// </summary>
        [JsonProperty("appiosversion")]
        public string AppIosVersion { get; set; }
        /// <summary>
        /// ipa被复制到ipad上的ipa文件临时路径
        /// </summary>
        [JsonProperty("appipadevicepath")]
        public string AppIpaDevicePath { get; set; }
        /// <summary>
        /// ipa文件存储在电脑上的路径
        /// </summary>
        [JsonProperty("appipapath")]
        public string AppIpaPath { get; set; }
        /// <summary>
        /// ipad设备在连接电脑后的给的唯一id
        /// </summary>
        [JsonProperty("deviceconnectid")]
        public string DeviceConnectid { get; set; }
        /// <summary>
        /// 复制ipa文件前是否清楚了旧的Document文件目录
        /// </summary>
        [JsonProperty("isover")]
        public bool IsOver { get; set; }
        /// <summary>
        /// ipa包对应的AppleId
        /// </summary>
        [JsonProperty("appappleid")]
        public string AppAppleId { get; set; }
        /// <summary>
        /// ipa包应用的BundleShortVersion
        /// </summary>
        [JsonProperty("appbundleshortversion")]
        public string AppBundleShortVersion { get; set; }
        /// <summary>
        /// ipa包应用的BundleVersion
        /// </summary>
        [JsonProperty("appbundleversion")]
        public string AppBundleVersion { get; set; }
        /// <summary>
        /// ipa包的证书名字
        /// </summary>
        [JsonProperty("appcert")]
        public string AppCert { get; set; }
        /// <summary>
        /// app应用Document目录的名称
        /// </summary>
        [JsonProperty("appcontainer")]
        public string AppContainer { get; set; }
        /// <summary>
        /// app应用包名
        /// </summary>
        [JsonProperty("appexcu")]
        public string AppExcu { get; set; }
        /// <summary>
        /// ipa是不是企业包
        /// </summary>
        [JsonProperty("appisxyzs")]
        public bool AppIsXYZS { get; set; }
        /// <summary>
        /// app应用真实名字
        /// </summary>
        [JsonProperty("appname")]
        public string AppName { get; set; }
        /// <summary>
        /// app应用显示名字
        /// </summary>
        [JsonProperty("appshowname")]
        public string AppShowName { get; set; }
        /// <summary>
        /// ipa包的签名日期
        /// </summary>
        [JsonProperty("appsigndate")]
        public string AppSignDate { get; set; }
        /// <summary>
        /// ipa包的厂商
        /// </summary>
        [JsonProperty("appvendor")]
        public string AppVendor { get; set; }
        /// <summary>
        /// iap包是/否惩戒版
        /// </summary>
        [JsonProperty("appxyzszb")]
        public bool AppXYZSZB { get; set; }
        /// <summary>
        /// SDK上传ipa包的进度
        /// </summary>
        [JsonProperty("sdkprogress")]
        public int SdkProgress { get; set; }
    }
}
