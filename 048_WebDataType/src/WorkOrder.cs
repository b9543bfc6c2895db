using System.Collections.Generic;

namespace WebDataType
{
    public class GetWorkOrderIdReq : BaseReq
    {
        public string FLAG;

        public GetWorkOrderIdReq(string flag)
        {
            FLAG = flag;
        }
    }

    public class GetWorkOrderIdRsp : BaseRsp
    {
        public string WORK_ORDER_ID;
    }

    public class OrderInfo
    {
    }

    public class CreateOrderReq : BaseReq
    {
        public string WORK_ORDER_ID;
        public OrderInfo ORDER_INFO;

        public CreateOrderReq(OrderInfo orderInfo)
        {
            ORDER_INFO = orderInfo;
        }
    }

    public class CreateOrderReqWithLocalInfo : BaseReq
    {
    }

    public class CreateOrderRsp : BaseRsp
    {
    }

    public class AttempOrderReq : BaseReq
    {
        public string WORK_ORDER_ID;
        public string OPER_USER_ID;
        public int WORK_ORDER_STATE;
    }

    public class AttempOrderReqWithLocalInfo : AttempOrderReq
    {
    }

    public class CreateClubMemberReq : BaseReq
    {
        public string WORK_ORDER_ID;
        public string MOBILE_NUM;
        public string CUST_NAME;

        public CreateClubMemberReq(string workOrderId, string mobileNum, string custName)
        {
            WORK_ORDER_ID = workOrderId;
            MOBILE_NUM = mobileNum;
            CUST_NAME = custName;
        }
    }

    /// <summary>A finished service order as submitWorkOrder takes it.</summary>
    public class FullOrder : BaseReq
    {
        public string WORK_ORDER_ID;
        public string CUST_NO;
        public string CUST_NAME;
        public string PAY_NO;
        public string SERVICE_ID;
        public string PAY_METHOD;
        public int PAY_RATE;
        public int IS_MONTH_CYCLE;
        public string REMARK;
        public string OPER_USER_ID;
        public string SUB_OPER_USER_ID;
        public string MODEL_ID;
        public string IMEI;
        public string IMSI;
        public string CURR_SYSTEM_VERSION;
        public string RUN_OPER_SYSTEM;
        public string CLIENT_TYPE;
        public string MOBILE_MAC_ADDR;
        public string MOBILE_INST_ID;
        public string LEV_CHANNEL_ID;
        public string MOBILE_NUM;
        public int IS_OFFLINE_ORDER;
        public string LOCAL_DATE;
        public int IS_LOCAL_DATE_ERROR;
        public string MOBILE_CONN_TIME;
        public string REAL_DL_APP_SIZE;
        public string REAL_DL_APP_TIME;
        public string INST_APP_SUCC_SIZE;
        public string INST_APP_SUCC_TIME;
        public string CLIENT_IP;
        public string CLIENT_MAC;
        public string PROD_RUN_VERSION;
    }

    /// <summary>The order as submitWorkOrderV21118 takes it: with the phone's and PC's hardware
    /// and the per-app install results.</summary>
    public class FullOrderV2 : FullOrder
    {
        public string F01;
        public string F02;
        public string F03;
        public string F04;
        public string F05;
        public string MOBILE_CID;
        public string SILENT_ORDER;
        public string CLIENT_CPU;
        public string CLIENT_DISK;
        public string CLIENT_UUID;
        public AppInstallInfo APP_INSTALL_INFO = new AppInstallInfo();
    }

    /// <summary>
    /// Apps of an order: the app lists are ':'-joined IDs, the MD5 lists ':'-joined in the same
    /// order, FAIL_APPS_DESC one description per failed app.
    /// </summary>
    public class AppInstallInfo
    {
        public string APP_RPS;
        public string SUCCEE_APPS;
        public string FAIL_APPS;
        public string REPEAT_APPS;
        public string SUCCEE_APPS_MD5;
        public string FAIL_APPS_MD5;
        public string REPEAT_APPS_MD5;
        public List<string> FAIL_APPS_DESC;

        public void setAppResult(string succeeApps, string failApps, string repeatApps,
                string succeeAppsMd5, string failAppsMd5, string repeatAppsMd5, List<string> failAppsDesc)
        {
            SUCCEE_APPS = succeeApps;
            FAIL_APPS = failApps;
            REPEAT_APPS = repeatApps;
            SUCCEE_APPS_MD5 = succeeAppsMd5;
            FAIL_APPS_MD5 = failAppsMd5;
            REPEAT_APPS_MD5 = repeatAppsMd5;
            FAIL_APPS_DESC = failAppsDesc;
        }
    }

    public class UpdateAppDlTimeReq : BaseReq
    {
    }

    public class StatisticsAppInstallReq : BaseReq
    {
    }
}
