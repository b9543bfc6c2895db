using System.Collections.Generic;

namespace WebDataType
{
    public class MMOrderReq : BaseReq
    {
    }

    public class MMOrderRsp : BaseRsp
    {
    }

    public class MMOrderResultReq : BaseReq
    {
    }

    /// <summary>One MM order as the MM order store keeps it.</summary>
    public class MMOrderData
    {
        public string ID;
        public string USER_ID;
        public string ACTIVATE_STATUS;
        public string CLIENT_OS_BITS;
        public string CLIENT_OS_NAME;
        public string CLIENT_OS_VERSION;
        public string TIMESTAMP;
        public string CREATE_USER_ID;
        public string FLAG;
        public string IMEI;
        public string IMSI;
        public string INSTALL_STATE;
        public string MAC;
        public string MM_VERSION;
        public string MOBILE_BRAND;
        public string MOBILE_TYPE;
        public string PACKAGE_ID;
        public string PACKAGE_VERSION;
        public string PHONE;
        public string REINSTALL;
        public string RESOURCE_ID;
        public string RESOURCE_NAME;
        public string RESOURCE_PACKAGE_NAME;
        public string RESOURCE_VERSION;
    }

    /// <summary>Gift flow records (putFlowGiveData).</summary>
    public class PutFlowGiveDataReq : BaseReq
    {
        public string VERIFY_CODE;
        public List<PutFlowGiveDataReqData> DATA_LIST;
    }

    public class PutFlowGiveDataReqData
    {
        public string OPER_USER_ID;
        public string PHONE_NUM;
        public string IMEI;
        public string PACKAGE_COMMAND;
        public string PACKAGE_COMMAND_NAME;
        /// <summary>yyyy-MM-dd HH:mm:ss</summary>
        public string CLIENT_DEAL_DATE;
        public string CLIENT_VERSION;
    }

    /// <summary>Pay flow records (putFlowGiveClickData).</summary>
    public class PutFlowClickDataReq : BaseReq
    {
        public string VERIFY_CODE;
        public List<PutFlowClickDataReqData> DATA_LIST;
    }

    public class PutFlowClickDataReqData
    {
        public string OPER_USER_ID;
        public string PHONE_NUM;
        public string IMEI;
        public string PACKAGE_COMMAND;
        public string PACKAGE_COMMAND_NAME;
        /// <summary>yyyy-MM-dd HH:mm:ss</summary>
        public string CLIENT_DEAL_DATE;
        public string CLIENT_VERSION;
    }
}
