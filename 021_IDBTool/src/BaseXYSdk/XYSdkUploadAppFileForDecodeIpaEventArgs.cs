/*
 * Event arguments that expose the package metadata reported in the upload callback info: bundle,
 * version, certificate, container, naming, vendor and signing fields, plus two flags and the
 * completion flag. They are built from the same callback info class as the other two upload event
 * args, but copy a different subset and leave out the connection id and the device path.
 */
using Newtonsoft.Json;
using IDBTool.BaseXYSdk.CallbackInfos;

namespace IDBTool.BaseXYSdk
{
    public class XYSdkUploadAppFileForDecodeIpaEventArgs : XYSdkBaseEventArgs
    {
        [JsonProperty("appbundleid")]
        public string AppBundleId { get; set; }

        [JsonProperty("appiosversion")]
        public string AppIosVersion { get; set; }

        [JsonProperty("appipapath")]
        public string AppIpaPath { get; set; }
 
        [JsonProperty("isover")]
        public bool IsOver { get; set; }

        [JsonProperty("appappleid")]
        public string AppAppleId { get; set; }

        [JsonProperty("appbundleshortversion")]
        public string AppBundleShortVersion { get; set; }

        [JsonProperty("appbundleversion")]
        public string AppBundleVersion { get; set; }

        [JsonProperty("appcert")]
        public string AppCert { get; set; }

        [JsonProperty("appcontainer")]
        public string AppContainer { get; set; }

        [JsonProperty("appexcu")]
        public string AppExcu { get; set; }  

        /// <summary>
        /// AppIsXYZS and AppXYZSZB are booleans copied as given. Every other metadata field is a
        /// string, so the versions and the sign date arrive unparsed.
        /// </summary>
        [JsonProperty("appisxyzs")]
        public bool AppIsXYZS { get; set; }

        [JsonProperty("appname")]
        public string AppName { get; set; }

        [JsonProperty("appshowname")]
        public string AppShowName { get; set; }

        [JsonProperty("appsigndate")]
        public string AppSignDate { get; set; }

        [JsonProperty("appvendor")]
        public string AppVendor { get; set; }

        [JsonProperty("appxyzszb")]
        public bool AppXYZSZB { get; set; }


        /// <summary>
        /// All sixteen properties are assigned here, in alphabetical order rather than declaration
        /// order. A property added without an assignment stays null or false. The base constructor
        /// runs first, so the shared callback fields are already set.
        /// </summary>
        public XYSdkUploadAppFileForDecodeIpaEventArgs(XYSdkUploadAppFileCallbackInfo info) : base(info)
        {
            AppAppleId = info.AppAppleId;
            AppBundleId = info.AppBundleId;
            AppBundleShortVersion = info.AppBundleShortVersion;
            AppBundleVersion = info.AppBundleVersion;
            AppCert = info.AppCert;
            AppContainer = info.AppContainer;
            AppExcu = info.AppExcu;
            AppIosVersion = info.AppIosVersion;
            AppIpaPath = info.AppIpaPath;
            AppIsXYZS = info.AppIsXYZS;
            AppName = info.AppName;
            AppShowName = info.AppShowName;
            AppSignDate = info.AppSignDate;
            AppVendor = info.AppVendor;
            AppXYZSZB = info.AppXYZSZB;
            IsOver = info.IsOver;
        }
    }
}
