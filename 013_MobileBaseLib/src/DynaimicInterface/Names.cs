namespace DynaimicInterface {
    /// <summary>
    /// Where DynamicFactory loads each plug-in class from. Every part is built into this one
    /// assembly, so each name is this assembly's own file.
    /// </summary>
    public static class DllName {
        public static readonly string MobileUtil_dll = typeof(DllName).Assembly.Location;
        public static readonly string NewAndroidConnection_dll = MobileUtil_dll;
        public static readonly string InstallerManager_dll = MobileUtil_dll;
        public static readonly string DynaimicInterface_dll = MobileUtil_dll;
        public static readonly string TaskUtils_dll = MobileUtil_dll;
    }

    /// <summary>
    /// Full names of the classes DynamicFactory creates.
    /// </summary>
    public static class TypeName {
        public const string NewAndroidConnection_KingRoot = "NewAndroidConnection.KingRoot";
        public const string MobileManagerUtil_MobileManager = "MobileManagerUtil.MobileManager";
        public const string MobileManagerUtil_AndroidMobileManager = "MobileUtil2.AndroidMobileManager";
        public const string MobileManagerUtil_IphoneManager = "MobileManagerUtil.IphoneManager";
        public const string InstallerManagerUtils_IInstallerManager = "InstallerManagerUtils.InstallerManager";
        public const string InstallerManagerUtils_InstallerManagerUtil = "InstallerManagerUtils.InstallerManagerUtil";
        public const string DynaimicInterface_SilentManager = "DynaimicInterface.SilentUtils.SilentManager";
        public const string InstallerManagerUtils_InstallChecker = "InstallCheckUtils.InstallChecker";
        public const string SolidTaskUtils_TaskManager = "SolidTaskUtils.TaskManager";
    }

    /// <summary>
    /// Names of the public static methods that hand out the instances.
    /// </summary>
    public static class MethodName {
        public const string GetInstance = "GetInstance";
        public const string CreateTaskManager = "CreateTaskManager";
        public const string CreatePushManager = "CreatePushManager";
    }
}
