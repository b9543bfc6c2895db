using Newtonsoft.Json.Linq;

namespace WebDataType
{
    public class GetMobileModelReq : BaseReq
    {
        public string USB_ID;
        public string MOBILE_NAME;
        public string RUN_SYSTEM;
    }

    public class GetMobileModelRsp : BaseRsp
    {
        public MobilePhone[] MOBILE_PHONE_LIST;
    }

    /// <summary>
    /// Reply of getMobileSynData: the latest model database, as the lists "predicate" (version),
    /// "full_path" (file_path) and "md5" (md5).
    /// </summary>
    public class GetMobileDatasetRsp : BaseRsp
    {
        public JArray predicate;
        public JArray full_path;
        public JArray md5;
    }

    public class GetUpdatePackageReq : BaseReq
    {
        public string MODEL_ID;
    }

    public class GetUpdatePackageRsp : BaseRsp
    {
        public UpgradePackageInfo[] UPGRADE_PACKAGE_LIST;
    }

    public class RepUnkownModelReq : BaseReq
    {
    }

    public class AppTransferReq : BaseReq
    {
        public string ORG_MODEL_ID;
        public string MODEL_ID;
        public System.Collections.Generic.List<SrcAppInfo> APP_QRY_LIST;
    }

    /// <summary>An installed app asked about; SEQ_ID comes back in the matching DstAppInfo.</summary>
    public class SrcAppInfo
    {
        public string SEQ_ID;
        public string APP_NAME;
        public string APP_IDMARK;
    }

    public class AppTransferRsp : BaseRsp
    {
        public DstAppInfo[] APP_INFO_LIST;
    }

    public class DstAppInfo
    {
        public string SEQ_ID;
        public string APP_VER;
        public string APP_TEMPLATE_ID;
        public string APP_SIZE;
    }
}
