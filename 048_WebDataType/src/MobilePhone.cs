namespace WebDataType
{
    /// <summary>
    /// One phone model. The A_* constants are the column names of the model database table
    /// mobile_model_data; the properties carry the same names, so a row maps onto them by name.
    /// </summary>
    public class MobilePhone
    {
        public const string A_MODEL_NAME = "MODEL_NAME";
        public const string A_MODEL_ID = "MODEL_ID";
        public const string A_USB_ID = "USB_ID";
        public const string A_VID = "VID";
        public const string A_HID = "HID";
        public const string A_VENDOR_NAME = "VENDOR_NAME";

        public string MODEL_NAME { get; set; }
        public string MODEL_ID { get; set; }
        public string USB_ID { get; set; }
        public string VID { get; set; }
        public string HID { get; set; }
        public string VENDOR_NAME { get; set; }
        public DriverInfo DRIVER_INFO { get; set; }
    }

    /// <summary>Driver package of a phone model.</summary>
    public class DriverInfo
    {
        public string DRIVER_ID;
        public string DRIVER_NAME;
        public string DRIVER_EXE_NAME;
        public string DRIVER_RELATIVE_PATH;
        public string DRIVER_DL_ADDR;
        public string DRIVER_MD5_VALUE;
    }

    /// <summary>System upgrade package of a phone model.</summary>
    public class UpgradePackageInfo
    {
        public string PG_NAME;
        public string PG_EXE_NAME;
        public string PG_RELATIVE_PATH;
        public string PG_DL_ADDR;
        public string PG_FILE_MD5_VALUE;
    }

    /// <summary>PC tool package.</summary>
    public class PcToolInfo
    {
        public string TOOL_ID;
        public string TOOL_NAME;
        public string TOOL_EXE_NAME;
        public string TOOL_PROCESS_NAME;
        public string TOOL_RELATIVE_PATH;
        public string TOOL_DL_ADDR;
        public string TOOL_FILE_MD5_VALUE;
    }

    /// <summary>Latest model database: its version, download address and MD5.</summary>
    public class UpdateInfo
    {
        public string version;
        public string url;
        public string md5;
    }
}
