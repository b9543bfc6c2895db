/*
 * Holds the driver install mode and, on entry, asks the user to update the iPhone driver; every
 * other handler is the base class default.
 */
namespace IphoneConnection
{
    public class DownLoadIphoneDriverState : IphoneMobileConnectionState
    {
        private InstallIphoneDriverMode mode;
        public DownLoadIphoneDriverState(InstallIphoneDriverMode mode)
        {
            this.mode = mode;
        }

        internal override void Enter(IphoneMobileConnection mobileConnector)
        {
            base.Enter(mobileConnector);
            // Passes on the mode that CheckIphoneDriverState supplied when it created this state.
            mobileConnector.OnNotifyUserUpdateIphoneDriver(mode);
        }
    }
}
