/*
 * Builds the result of a phone-model lookup: createPhoneInfo wraps the phone list from a model
 * response, and createIOSPhoneInfo builds one phone that holds only a fixed driver descriptor
 * chosen by Windows bitness. Setting InvalidMobilePhones also makes the first listed phone the
 * current mobileInfo. driverInfo then reads the driver from whichever phone ended up there, and
 * updateUpPackage attaches upgrade packages afterwards.
 */
using Tools;
using System.Runtime.CompilerServices;
using WebDataType;


namespace AssistantDataProvider
{
    public class PhoneInfo
    {
        //手机支持的手机型号
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public static PhoneInfo createPhoneInfo(GetMobileModelRsp mrsp)
        {
            // A null response or an empty list yields null rather than an object, so callers must
            // null-check the result.
            if (mrsp == null) 
                return null;
            if(mrsp.MOBILE_PHONE_LIST.Length == 0)
                return null;
            PhoneInfo phoneInfo = new PhoneInfo();
            // Assigning through the property also sets mobileInfo to the first listed phone, and
            // the empty-list check above ensures that element exists.
            phoneInfo.InvalidMobilePhones = mrsp.MOBILE_PHONE_LIST;
            return phoneInfo;
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public static PhoneInfo createIOSPhoneInfo()
        {
            PhoneInfo phoneinfo = new PhoneInfo();
            // Detect3264 reports WIN64 on a 64-bit system, which selects the 64-bit installer.
            bool is64Windows = (CheckWinVersion.Detect3264() == CheckWinVersion.WIN64);
            MobilePhone phone = new MobilePhone();
            DriverInfo driverinfo = new DriverInfo();
            driverinfo.DRIVER_ID = "";
            driverinfo.DRIVER_NAME = "ios驱动";
            driverinfo.DRIVER_EXE_NAME = "iTunesMobileDevice.msi";
            driverinfo.DRIVER_RELATIVE_PATH = "driver/ios/iTunesMobileDevice.msi";
            // The same flag picks the download address and the checksum on the next line, so each
            // installer stays paired with its own MD5 value.
            driverinfo.DRIVER_DL_ADDR = is64Windows ? "http://assistant.download.example/download/update/driver/ios/iTunes8.2.1_64.msi" : "http://assistant.download.example/download/update/driver/ios/iTunes8.2.1.msi";
            driverinfo.DRIVER_MD5_VALUE = is64Windows ? "1A1A70E7BC363A16F8E66940C366A8E5" : "C81394BC57F6F298765474F3B43E6521";
            phone.DRIVER_INFO = driverinfo;
            phoneinfo.mobileInfo = phone;
            return phoneinfo;
        }
        
        
        public bool mQueryTimeOut;
        /// <summary>
        /// These are two separate empty instances, so a reference comparison can tell them apart.
        /// </summary>
        public static PhoneInfo NOT_SUPPORTED_PHONEINFO = new PhoneInfo();
        public static PhoneInfo EXCEPTION_PHONEINFO = new PhoneInfo();
        public WebDataType.MobilePhone mobileInfo;
        //返回的手机列表
        private MobilePhone[] mInvalidMobilePhones;
        public MobilePhone[] InvalidMobilePhones
        {
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            get { return this.mInvalidMobilePhones; }
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            set 
            { 
                // Precondition: value must be a non-null, non-empty array, because its first
                // element becomes mobileInfo.
                this.mobileInfo = value[0]; 
                this.mInvalidMobilePhones = value; 
            }
        }

        public bool IsUpgradePackagesGot;
        public WebDataType.UpgradePackageInfo[] upgradePackages;

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public void updateUpPackage(GetUpdatePackageRsp ursp)
        {
            // A null response leaves any previously stored packages in place.
            if (ursp != null)
            {
                this.upgradePackages = ursp.UPGRADE_PACKAGE_LIST;
            }
        }


        public WebDataType.DriverInfo driverInfo
        {
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            get
            {
                // Returns null when no phone was set, for example on a PhoneInfo created with new
                // or on one of the static markers.
                if (this.mobileInfo != null)
                {
                    return mobileInfo.DRIVER_INFO;
                }
                return null;
            }
        }
    };
}
