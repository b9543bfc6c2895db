/*
 * Describes a connected phone as a JSON-mapped record, where each public field carries a
 * JsonProperty attribute so Json.NET can fill it from the matching key of a device report. Sizes
 * use the units given in the field comments, bytes for the SD card and megabytes for internal
 * storage. The static Error instance is a fallback whose identity fields read "nodata". IsXiaomi
 * has no attribute and is backed by a private flag. A subclass adds iPhone-specific fields on top
 * of these.
 */
using Newtonsoft.Json;
using System.Runtime.CompilerServices;

namespace MobileBaseLib
{
    /// <summary>
    /// 读取手机设备信息数据结构，用于解析JSON
    /// </summary>
    public class PhoneDescription
    {
        /// <summary>
        /// Imei, OsVersion, ModelName and VendorName hold "nodata", and every other field keeps its
        /// default: null strings and zero numbers. Because it is a single static object, any
        /// assignment to its fields is seen by everyone who holds it.
        /// </summary>
        public static PhoneDescription Error = new PhoneDescription()
        {
            Imei = "nodata",
            OsVersion = "nodata",
            ModelName = "nodata",
            VendorName = "nodata"
        };

        /// <summary>
        /// Binding uses the attribute string, not the C# name, so renaming a field is harmless, but
        /// changing the key string stops the value from being read.
        /// </summary>
        [JsonProperty("VendorName")]
        public string VendorName;

        [JsonProperty("ModelName")]
        public string ModelName;

        [JsonProperty("OsId")]
        public string OsId;

        [JsonProperty("OsVersion")]
        public string OsVersion;

        /// <summary>
        /// OsVersionCode and the other numeric fields stay at 0 when their key is missing from the
        /// JSON, so 0 cannot be told apart from absent.
        /// </summary>
        [JsonProperty("OsVersionCode")]
        public int OsVersionCode;

        [JsonProperty("Imei")]
        public string Imei;

        /// <summary>
        /// sd卡总空间 B 
        /// </summary>
        [JsonProperty("SdTotalSize")]
        public long SdTotalSize;

        /// <summary>
        /// sd卡可用空间 B
        /// </summary>
        [JsonProperty("SdAvailableSize")]
        public long SdAvailableSize;

        /// <summary>
        /// 手机内存总空间 MB
        /// </summary>
        [JsonProperty("InternalTotalSize")]
        public long InternalTotalSize;

        /// <summary>
        /// 手机内存可用空间 MB
        /// </summary>
        [JsonProperty("InternalAvailableSize")]
        public long InternalAvailableSize;

        /// <summary>
        /// 手机mac地址
        /// </summary>
        [JsonProperty("MobileMacAddr")]
        public string MobileMacAddr;

        /// <summary>
        /// 手机安装id(md5值,现在未取,值为空)
        /// </summary>
        [JsonProperty("MobileInstId")]
        public string MobileInstId;

        /// <summary>
        /// 手机卡的IMSI
        /// </summary>
        [JsonProperty("Imsi")]
        public string Imsi;

        /// <summary>
        /// 手机卡的运营商名称
        /// </summary>
        [JsonProperty("OpName")]
        public string OpName;

        /// <summary>
        /// 手机卡的手机号码，如果没有，则为空
        /// </summary>
        [JsonProperty("PhoneNumber")]
        public string PhoneNumber;

        /// <summary>
        /// 手机的类型 PHONE_TYPE_NONE :0   PHONE_TYPE_GSM 手机类型为 GSM 1 PHONE_TYPE_CDMA 手机类型为 CDMA 2
        /// </summary>
        [JsonProperty("PhoneType")]
        public string PhoneType;

        /// <summary>
        /// 手机是否有SD卡，返回sd/mmc,否则返回virtual；
        /// </summary>
        [JsonProperty("SdCard")]
        public string SdCard;

        /// <summary>
        /// The JSON key must match the device report's spelling exactly as written here.
        /// </summary>
        [JsonProperty("InternalVerison")]
        public string InternalVerison;

        [JsonProperty("MemAvailableSize")]
        public long MemAvailableSize;

        [JsonProperty("MemTotalSize")]
        public long MemTotalSize;

        /// <summary>
        /// ResolutionWidth and ResolutionHeight are ints and read 0 when the report omits them.
        /// </summary>
        [JsonProperty("ResolutionWidth")]
        public int ResolutionWidth;

        [JsonProperty("ResolutionHeight")]
        public int ResolutionHeight;


        /// <summary>
        /// The flag defaults to false until code sets it.
        /// </summary>
        private bool mIsXiaomi = false;
        public bool IsXiaomi
        {

            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            get { return mIsXiaomi; }
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            set { mIsXiaomi = value; }
        }

        [JsonProperty("KernelVersion")]
        public string KernelVersion;

        [JsonProperty("CID")]
        public string CID;//客户ID

    };
}
