/*
 * Message arguments asking the user to install the iPhone driver, optionally with an install mode.
 * The message-only constructor leaves InstallIphoneDriverMode at the enum's default value, and the
 * private setter fixes it after construction.
 */
namespace IphoneConnection
{
   public class NotifyUserInstallIphoneDriver :IphoneConnecttionArgs
    {
        public NotifyUserInstallIphoneDriver(string message) : base(message)
        {
        }

        public InstallIphoneDriverMode InstallIphoneDriverMode { get; private set; }

        public NotifyUserInstallIphoneDriver(string message, InstallIphoneDriverMode installIphoneDriverMode) : base(message)
        {
            InstallIphoneDriverMode = installIphoneDriverMode;
        }
    }
}
