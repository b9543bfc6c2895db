using System;
using AssistantDataProvider;
using MobileBaseLib;
using MobileUtil2;
using Tools;
using UserLogin;

namespace OrderUtils
{
    /// <summary>
    /// 由当前手机和登录用户生成本地订单（交给 OrderOutbox 保存和上报）
    /// </summary>
    public static class OrderWorker
    {
        /// <summary>
        /// 没有手机时返回 null；应用列表和下载统计由调用者填写
        /// </summary>
        public static LocalOrder CreateOrder(IMobile mobile, ClientTypeMode clientTypeMode, int orderType)
        {
            if (mobile == null)
            {
                return null;
            }
            LocalOrder order = new LocalOrder();
            order.CLIENT_TYPE = ((int)clientTypeMode).ToString();
            order.CREATE_LOCAL_DATE = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            PhoneDescription des = mobile.PhoneDes;
            if (des != null)
            {
                order.IMEI = des.Imei;
                order.IMSI = des.Imsi;
                order.CURR_SYSTEM_VERSION = des.OsVersion;
                order.RUN_OPER_SYSTEM = des.OsId;
                order.MOBILE_MAC_ADDR = des.MobileMacAddr;
                order.MOBILE_INST_ID = des.MobileInstId;
                order.MOBILE_NUM = des.PhoneNumber;
                order.MOBILE_BRAND = des.VendorName;
                order.MOBILE_TYPE = des.PhoneType;
                order.MOBILE_CID = des.CID;
            }
            if (mobile.PhoneInfo != null && mobile.PhoneInfo.mobileInfo != null)
            {
                order.MODEL_ID = mobile.PhoneInfo.mobileInfo.MODEL_ID;
                order.MOBILE_MODEL_NAME = mobile.PhoneInfo.mobileInfo.MODEL_NAME;
                order.MOBILE_VENDOR_NAME = mobile.PhoneInfo.mobileInfo.VENDOR_NAME;
            }
            LoginInfo login = LoginManager.GetInstance().GetLoginInfo();
            if (login.UserInfo != null)
            {
                order.OPER_USER_ID = login.UserInfo.operuserid;
                order.OPER_USER_NAME = login.UserInfo.username;
                order.LEV_CHANNEL_ID = login.UserInfo.levChannelid;
            }
            Logger.Logger.GetLogger(typeof(OrderWorker)).Info("create order, type " + orderType + ", IMEI " + order.IMEI);
            return order;
        }
    }
}
