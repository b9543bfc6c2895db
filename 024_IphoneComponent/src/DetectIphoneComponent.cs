namespace IphoneComponent
{
    /// <summary>
    /// 检测本机还缺哪些苹果组件（Apple Mobile Device Support、Apple Application Support）
    /// </summary>
    public class DetectIphoneComponent
    {
        public enum INSTALL_PLUGS
        {
            NO_NEED,
            BOTH,
            ADMSERVER,
            APPLICATIONSUPPORT
        }

        private static readonly DetectIphoneComponent sInstance = new DetectIphoneComponent();

        public static DetectIphoneComponent GetInstance()
        {
            return sInstance;
        }

        public INSTALL_PLUGS CheckIphoneComponentSupport()
        {
            bool hasMobileDevice = false;
            bool hasApplicationSupport = false;
            foreach (AppleUtils.VersionInfo1 verInfo in AppleUtils.GetAppleAppVersions().Values)
            {
                if (verInfo.DisplayName == "Apple Mobile Device Support")
                    hasMobileDevice = true;
                else if (verInfo.DisplayName != null && verInfo.DisplayName.StartsWith("Apple Application Support"))
                    hasApplicationSupport = true;
            }
            if (hasMobileDevice && hasApplicationSupport)
                return INSTALL_PLUGS.NO_NEED;
            if (!hasMobileDevice && !hasApplicationSupport)
                return INSTALL_PLUGS.BOTH;
            return hasMobileDevice ? INSTALL_PLUGS.APPLICATIONSUPPORT : INSTALL_PLUGS.ADMSERVER;
        }
    }
}
