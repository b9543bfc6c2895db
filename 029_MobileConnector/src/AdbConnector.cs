using System.Threading;
using Adb;
using AssistantDataProvider;
using MobileBaseLib;

namespace MobileConnector
{
    /// <summary>
    /// Connects a phone the adb server already lists (the ADB sentry's phones): on a pool thread
    /// it reads the phone's description over adb and its model's profile, reports the outcome,
    /// then wakes the phone's agent (with startCmd, or the agent's start message when none).
    /// </summary>
    public class AdbConnector : MobileConnector
    {
        private AdbDevice mDevice;
        private string mStartCmd;
        private string mTarget;

        /// <summary>apkPath is not used: AndroidFunction installs the agent from beside the program.</summary>
        public AdbConnector(string apkPath, AdbDevice device, string startCmd, string target)
        {
            mDevice = device;
            mStartCmd = startCmd;
            mTarget = target;
        }

        public override void Start(string msg = null)
        {
            base.Start(msg);
            ThreadPool.QueueUserWorkItem(o => Connect(msg ?? mStartCmd));
        }

        private void Connect(string msg)
        {
            AndroidFunction function = new AndroidFunction(mDevice, mTarget);
            PhoneDescription des = function.RefreshPhoneDescription(mDevice.SerialNumber);
            if (des == null)
            {
                onConnectFailed(this, new ConnectFailedArgs(mDevice.SerialNumber));
                return;
            }
            // As for a USB phone: an unknown model gets the common Android profile.
            PhoneInfo info = LocalDataProvider.getInstance().getMatchedPhoneInfoOrCommonAndroidInfo(des.ModelName);
            onConnectSucceeded(this, new ConnectSucceededArgs(des, function, info));
            try
            {
                function.active(msg);
            }
            catch (AndroidFunctionException e)
            {
                Logger.Logger.GetLogger(this).Info("the agent of " + mDevice.SerialNumber + " did not start: " + e.GetType().Name);
            }
        }
    }
}
