/*
 * Holds one business record as public string fields that all start as null, plus a PhoneNumStyle
 * value; nothing here validates or converts them, so readers must handle null.
 */
namespace WelraLix
{
    public class BusinessInfo
    {
        public string mId = null;
        public string mDate = null;
        public string mCustomerName = null;
        public string mCPhoneNum = null;
        public string mPPhoneNum = null;
        public string mPhoneBrand = null;
        public string mPhoneModel = null;
        public string mPhoneIMEI = null;
        public string mPhoneSystem = null;
        public string mPhoneMaintenanceState = null;
        public string mServiceContent = null;
        /// <summary>
        /// The cost is stored as text, so any arithmetic needs the caller to parse it first.
        /// </summary>
        public string mCost = null;
        public string mPayStyle = null;
        public string mCostStyle = null;
        public string mNotice = null;
        public string mManagerName = null;
        public string mManagerArea = null;
        public string mManagerChannel = null;
        public string mManagerPhone = null;
        public string mNote = null;
        /// <summary>
        /// This field has no initializer, so it reads as GOTONE, the enum's first member, until it
        /// is assigned.
        /// </summary>
        public PhoneNumStyle mPhoneNumStyle;
        public enum PhoneNumStyle//记录采用哪个号段发票
        {
            GOTONE,
            MZONE,
            SHENZHOU,
            RePair,
            UCOM
        }
    }
}
