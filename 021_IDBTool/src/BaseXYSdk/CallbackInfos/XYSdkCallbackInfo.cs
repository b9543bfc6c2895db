/*
 * Plain data classes that Newtonsoft.Json fills from JSON callback payloads, each property bound
 * to one lowercase or upper-case key by JsonProperty. Every callback class derives from
 * XYSdkBaseCallbackInfo, so a caller can read the shared callback type and error codes first and
 * then deserialize the same text into the class for that operation. Most derived classes add an
 * "isover" flag and a connection id next to their own result fields. The classes hold no logic:
 * missing keys leave value-type properties at 0 or false and reference properties null, except for
 * lists a constructor creates up front.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace IDBTool.BaseXYSdk.CallbackInfos
{
    /// <summary>
    /// Result of an album query: album rows, photo rows, and a list of key-to-number maps, plus two
    /// string fields taken as they come.
    /// </summary>
    public class XYSdkGetAlbumDataCallbackInfo : XYSdkBaseCallbackInfo
    {
        /// <summary>
        /// Bound to "isover"; if the payload omits the key the value stays false, so a missing key
        /// and an explicit false look the same to callers.
        /// </summary>
        [JsonProperty("isover")]
        public bool IsOver { get; set; }

        [JsonProperty("photoalbumfield")]
        public string PhotoAlbumField { get; set; }

        [JsonProperty("photophotofield")]
        public string PhotoPhotoField { get; set; }

        [JsonProperty("photoalbumlist")]
        public List<PhotoAlbumListInfo> PhotoAlbumList { get; set; }

        /// <summary>
        /// Each element is a free-form object whose values must all be JSON integers within long
        /// range; a string, fraction or null value in any entry makes the whole deserialization
        /// fail.
        /// </summary>
        [JsonProperty("photoalbumphotolist")]
        public List<Dictionary<string, long>> PhotoAlbumPhotoList { get; set; }

        [JsonProperty("photophotolist")]
        public List<PhotoPhotoListInfo> PhotoPhotoList { get; set; }

        /// <summary>
        /// Lists start empty so a payload without one of these keys leaves an empty list rather
        /// than null; under Json.NET's default reuse handling, items from the payload are added to
        /// these instances, while an explicit JSON null still sets the property to null.
        /// </summary>
        public XYSdkGetAlbumDataCallbackInfo()
        {
            PhotoAlbumList = new List<PhotoAlbumListInfo>();
            PhotoAlbumPhotoList = new List<Dictionary<string, long>>();
            PhotoPhotoList = new List<PhotoPhotoListInfo>();
        }

        /// <summary>
        /// One album row; the upper-case property names equal their JSON keys, so the attributes
        /// only pin the exact names.
        /// </summary>
        public class PhotoAlbumListInfo
        {
            [JsonProperty("ZKIND")]
            public long ZKIND { get; set; }

            [JsonProperty("ZTITLE")]
            public string ZTITLE { get; set; }

            [JsonProperty("ZTRASHEDDATE")]
            public long ZTRASHEDDATE { get; set; }

            [JsonProperty("ZTRASHEDSTATE")]
            public long ZTRASHEDSTATE { get; set; }

            [JsonProperty("ZUUID")]
            public string ZUUID { get; set; }

            [JsonProperty("Z_PK")]
            public long Z_PK { get; set; }
        }

        /// <summary>
        /// One photo row; all numeric fields are long, so a key that is absent reads as 0, while a
        /// JSON null for any of them throws during deserialization.
        /// </summary>
        public class PhotoPhotoListInfo
        {
            [JsonProperty("BOUNDID")]
            public string BOUNDID { get; set; }

            [JsonProperty("TYPE")]
            public long TYPE { get; set; }

            [JsonProperty("ZAVALANCHEPICKTYPE")]
            public long ZAVALANCHEPICKTYPE { get; set; }

            [JsonProperty("ZDATECREATED")]
            public long ZDATECREATED { get; set; }

            [JsonProperty("ZDIRECTORY")]
            public string ZDIRECTORY { get; set; }

            [JsonProperty("ZDURATION")]
            public long ZDURATION { get; set; }

            [JsonProperty("ZEMBEDDEDTHUMBNAILOFFSET")]
            public long ZEMBEDDEDTHUMBNAILOFFSET { get; set; }

            [JsonProperty("ZFILENAME")]
            public string ZFILENAME { get; set; }

            [JsonProperty("ZKIND")]
            public long ZKIND { get; set; }

            [JsonProperty("ZMODIFICATIONDATE")]
            public long ZMODIFICATIONDATE { get; set; }

            [JsonProperty("ZORIENTATION")]
            public long ZORIENTATION { get; set; }

            [JsonProperty("ZORIGINALFILESIZE")]
            public long ZORIGINALFILESIZE { get; set; }

            [JsonProperty("ZSAVEDASSETTYPE")]
            public long ZSAVEDASSETTYPE { get; set; }

            [JsonProperty("ZTHUMBNAILINDEX")]
            public long ZTHUMBNAILINDEX { get; set; }

            [JsonProperty("ZTRASHEDDATE")]
            public long ZTRASHEDDATE { get; set; }

            [JsonProperty("ZTRASHEDSTATE")]
            public long ZTRASHEDSTATE { get; set; }

            [JsonProperty("ZUNIFORMTYPEIDENTIFIER")]
            public string ZUNIFORMTYPEIDENTIFIER { get; set; }

            [JsonProperty("ZUUID")]
            public string ZUUID { get; set; }

            [JsonProperty("Z_PK")]
            public long Z_PK { get; set; }
        }
    }

    /// <summary>
    /// Setters are private, yet Json.NET still fills them because each carries JsonProperty; code
    /// outside the class can read these values but not change them.
    /// </summary>
    public class XYSdkAuthCallbackInfo : XYSdkBaseCallbackInfo
    {
        [JsonProperty("deviceconnectId")]
        public string DeviceConnectId { get; private set; }

        [JsonProperty("isover")]
        public bool IsOver { get; private set; }

        /// <summary>
        /// Progress is an int, so a fractional or out-of-range number in "sdkprogress" makes
        /// deserialization fail.
        /// </summary>
        [JsonProperty("sdkprogress")]
        public int SdkProgress { get; private set; }
    }

    /// <summary>
    /// Shared header of every callback: deserializing any payload into this type alone reads just
    /// these four keys and ignores the rest, which allows inspecting the type and error codes
    /// before choosing a derived class.
    /// </summary>
    public class XYSdkBaseCallbackInfo
    {
        [JsonProperty("callbacktype")]
        public int CallbackType { get; set; }

        /// <summary>
        /// SdkErrCode and SdkExtErrCode default to 0 when their keys are absent, so absence cannot
        /// be told apart from a payload that sends 0.
        /// </summary>
        [JsonProperty("sdkerrcode")]
        public int SdkErrCode { get; set; }

        [JsonProperty("sdkexterrcode")]
        public int SdkExtErrCode { get; set; }

        /// <summary>
        /// Kept as a raw string; a JSON object or array under this key cannot be read into a string
        /// and fails deserialization.
        /// </summary>
        [JsonProperty("sdkparamdata")]
        public string SdkParamData { get; set; }
    }

    /// <summary>
    /// Device description for a connection; note its key is "deviceconnectid" in lower case, while
    /// several other classes bind "deviceconnectId".
    /// </summary>
    public class XYSdkCallbackInfo : XYSdkBaseCallbackInfo
    {
        [JsonProperty("deviceconnectid")]
        public string DeviceConnectId { get; set; }

        /// <summary>
        /// Battery and the other device fields are strings, so numeric values arrive as text and
        /// any parsing is left to the caller.
        /// </summary>
        [JsonProperty("devicebattery")]
        public string DeviceBattery { get; set; }

        [JsonProperty("devicecolor")]
        public string DeviceColor { get; set; }

        [JsonProperty("devicefiremareversion")]
        public string DeviceFiremareVersion { get; set; }

        [JsonProperty("deviceid")]
        public string DeviceId { get; set; }

        /// <summary>是否越狱</summary>
        [JsonProperty("devicejailbreak")]
        public bool DeviceJailBreak { get; set; }

        [JsonProperty("devicename")]
        public string DeviceName { get; set; }

        [JsonProperty("devicephonenum")]
        public string DevicePhoneNum { get; set; }

        /// <summary>是否有锁屏密码</summary>
        [JsonProperty("devicepwd")]
        public bool DevicePwd { get; set; }

        [JsonProperty("deviceregioninfo")]
        public string DeviceRegionInfo { get; set; }

        [JsonProperty("deviceserialnum")]
        public string DeviceSerialNum { get; set; }

        [JsonProperty("deviceshortshowtype")]
        public string DeviceShortShowType { get; set; }

        [JsonProperty("deviceshowtype")]
        public string DeviceShowType { get; set; }

        [JsonProperty("devicestate")]
        public string DeviceState { get; set; }

        [JsonProperty("devicetype")]
        public string DeviceType { get; set; }

        /// <summary>系统版本</summary>
        [JsonProperty("deviceversion")]
        public string DeviceVersion { get; set; }

        [JsonProperty("isover")]
        public bool IsOver { get; set; }
    }

    /// <summary>
    /// Same shape and private setters as XYSdkAuthCallbackInfo: connection id, "isover" flag and
    /// progress.
    /// </summary>
    public class XYSdkDoPersionalTaskCallbackInfo : XYSdkBaseCallbackInfo
    {
        [JsonProperty("deviceconnectId")]
        public string DeviceConnectId { get; private set; }

        [JsonProperty("isover")]
        public bool IsOver { get; private set; }

        [JsonProperty("sdkprogress")]
        public int SdkProgress { get; private set; }
    }

    /// <summary>
    /// Property names equal their JSON keys, both device and PC path are read-only outside the
    /// class, and absent paths stay null.
    /// </summary>
    public class XYSdkExportFileCallbackInfo : XYSdkBaseCallbackInfo
    {
        [JsonProperty("filedevicepath")]
        public string filedevicepath { get; private set; }

        [JsonProperty("filepcpath")]
        public string filepcpath { get; private set; }

        [JsonProperty("isover")]
        public bool isover { get; private set; }
    }

    /// <summary>
    /// No constructor creates the list, so a payload without "applist" leaves AppIconList null and
    /// callers must check before iterating.
    /// </summary>
    public class XYSdkGetAppIconCallbackInfo : XYSdkBaseCallbackInfo
    {
        /// <summary>
        /// Shares the "applist" key with the app list and app size callbacks; the element type
        /// chosen here decides which per-app fields are read from it.
        /// </summary>
        [JsonProperty("applist")]
        public List<XYSdkAppIconInfo> AppIconList { get; set; }

        [JsonProperty("deviceconnectId")]
        public string DeviceConnectId { get; set; }

        [JsonProperty("isover")]
        public bool IsOver { get; set; }
    }

    /// <summary>
    /// Only the bundle id and icon path are taken from each entry; other keys in the same object
    /// are skipped.
    /// </summary>
    public class XYSdkAppIconInfo
    {
        [JsonProperty("appbundleid")]
        public string AppBundleId { get; set; }

        [JsonProperty("appiconpath")]
        public string AppIconPath { get; set; }
    }

    /// <summary>
    /// DeviceConnectId has a private setter while the list and flag are public, so only the id is
    /// protected from later changes by callers.
    /// </summary>
    public class XYSdkGetAppListCallbackInfo : XYSdkBaseCallbackInfo
    {
        [JsonProperty("deviceconnectId")]
        public string DeviceConnectId { get; private set; }

        [JsonProperty("applist")]
        public List<XYSdkAppInfo> AppList { get; set; }

        [JsonProperty("isover")]
        public bool IsOver { get; set; }

        /// <summary>
        /// The list starts empty, so a missing "applist" key gives zero apps instead of null.
        /// </summary>
        public XYSdkGetAppListCallbackInfo()
        {
            AppList = new List<XYSdkAppInfo>();
        }
    }

    /// <summary>
    /// 应用信息
    /// </summary>
    public class XYSdkAppInfo
    {
        /// <summary>
        /// appApple id
        /// </summary>
        [JsonProperty("appappleid")]
        public string AppAppleId { get; set; }

        /// <summary>
        /// appBundle id
        /// </summary>
        [JsonProperty("appbundleid")]
        public string AppBundleId { get; set; }

        /// <summary>
        /// appBundle short version
        /// </summary>
        [JsonProperty("appbundleshortversion")]
        public string AppBundleShortVersion { get; set; }

        /// <summary>
        /// appBundle version
        /// </summary>
        [JsonProperty("appbundleversion")]
        public string AppBundleVersion { get; set; }

        /// <summary>
        /// app_cert
        /// </summary>
        [JsonProperty("appcert")]
        public string AppCert { get; set; }

        /// <summary>
        /// app container
        /// </summary>
        [JsonProperty("appcontainer")]
        public string AppContainer { get; set; }

        /// <summary>
        /// app excu
        /// </summary>
        [JsonProperty("appexcu")]
        public string AppExcu { get; set; }

        /// <summary>
        /// app ios version
        /// </summary>
        [JsonProperty("appiosversion")]
        public string AppIosVersion { get; set; }

        /// <summary>
        /// 是否是展示App
        /// </summary>
        [JsonProperty("appisxyzs")]
        public bool AppIsXYZS { get; set; }

        /// <summary>
        /// app name
        /// </summary>
        [JsonProperty("appname")]
        public string AppName { get; set; }

        /// <summary>
        /// app 展示名
        /// </summary>
        [JsonProperty("appshowname")]
        public string AppShowName { get; set; }

        /// <summary>
        /// app sign date
        /// </summary>
        [JsonProperty("appsigndate")]
        public string AppSignDate { get; set; }

        /// <summary>
        /// app support
        /// </summary>
        [JsonProperty("appsupport")]
        public string AppSupport { get; set; }

        /// <summary>
        /// /// app vendor
        /// </summary>
        [JsonProperty("appvendor")]
        public string AppVendor { get; set; }

        /// <summary>
        /// 是否是展示App 准备        
        /// </summary>
        [JsonProperty("appxyzszb")]
        public bool AppXYZSZB { get; set; }
    }

    /// <summary>
    /// Unlike the app list callback, no constructor runs here, so AppSizeList stays null when
    /// "applist" is missing.
    /// </summary>
    public class XYSdkGetAppSizeCallbackInfo : XYSdkBaseCallbackInfo
    {
        [JsonProperty("applist")]
        public List<XYSdkAppSizeInfo> AppSizeList { get; set; }

        [JsonProperty("deviceconnectId")]
        public string DeviceConnectId { get; set; }

        [JsonProperty("isover")]
        public bool IsOver { get; set; }
    }

    /// <summary>
    /// Both sizes are long, so values above the int range are kept, but an absent size reads as 0.
    /// </summary>
    public class XYSdkAppSizeInfo
    {
        [JsonProperty("appbundleid")]
        public string AppBundleId { get; set; }

        [JsonProperty("appdisksize")]
        public long AppDiskSize { get; set; }

        [JsonProperty("appdocsize")]
        public long AppDocSize { get; set; }
    }

    /// <summary>
    /// Counts are ints and capacities or free space are strings, so capacity values reach callers
    /// as text and need parsing before arithmetic.
    /// </summary>
    public class XYSdkGetDeviceCapacityCallbackInfo : XYSdkBaseCallbackInfo
    {
        [JsonProperty("deviceconnectid")]
        public string DeviceconnectId { get; set; }

        [JsonProperty("addresscount")]
        public int AddressCount { get; set; }

        [JsonProperty("albumphotocount")]
        public int AlbumPhotoCount { get; set; }

        [JsonProperty("appcapacity")]
        public string AppCapacity { get; set; }

        [JsonProperty("appcount")]
        public int AppCount { get; set; }

        [JsonProperty("bookcapacity")]
        public string BookCapacity { get; set; }

        [JsonProperty("bookcount")]
        public int BookCount { get; set; }

        [JsonProperty("camerphotocount")]
        public int CamerPhotoCount { get; set; }

        [JsonProperty("dataavailable")]
        public string DataAvailable { get; set; }

        [JsonProperty("datacapacity")]
        public string DataCapacity { get; set; }

        [JsonProperty("isover")]
        public bool IsOver { get; set; }

        [JsonProperty("msgcount")]
        public int MsgCount { get; set; }

        [JsonProperty("musiccapacity")]
        public string MusicCapacity { get; set; }

        /// <summary>
        /// MusicCount is a string unlike every other count here, so it accepts a quoted or plain
        /// number but must be parsed before it is compared with the int counts.
        /// </summary>
        [JsonProperty("musiccount")]
        public string MusicCount { get; set; }

        [JsonProperty("photocapacity")]
        public string PhotoCapacity { get; set; }

        [JsonProperty("photocount")]
        public int PhotoCount { get; set; }

        [JsonProperty("ringcapacity")]
        public string RingCapacity { get; set; }

        [JsonProperty("ringcount")]
        public int RingCount { get; set; }

        [JsonProperty("videocapacity")]
        public string VideoCapacity { get; set; }

        /// <summary>
        /// VideoCount is an int: a number beyond the int range or with a fraction fails
        /// deserialization of the whole capacity payload.
        /// </summary>
        [JsonProperty("videocount")]
        public int VideoCount { get; set; }
    }
}
