/*
 * Base for the connection states. Each Notify method is a hook the connection calls when an
 * asynchronous step reports back, and most defaults only write a log line to the
 * "IphoneMobileConnectionState" logger. Two defaults do more. A successful driver check moves to
 * CheckAppleMobileDeviceServiceState from whichever state receives it. A failed connect is
 * forwarded to the connection's OnConnectFailed. Subclasses override the hooks they handle and
 * call the base first, so the log line is still written.
 */
namespace IphoneConnection
{
    using IphoneMobileCore;
    using Logger;
    using Tools.AsyncTransaction;

    public abstract class IphoneMobileConnectionState
    {
        internal virtual void Enter(IphoneMobileConnection mobileConnector)
        {
            // Logs the concrete subclass name, so each entry shows which state began; Leave does
            // the same on exit.
            Logger.GetLogger("IphoneMobileConnectionState").Info(this.GetType().Name + " 状态开始");
        }

        internal virtual void Leave(IphoneMobileConnection mobileConnector)
        {
            Logger.GetLogger("IphoneMobileConnectionState").Info(this.GetType().Name + " 状态结束");
        }

        internal virtual void NotifyCheckIphoneDriverFailed(IphoneMobileConnection iphoneMobileConnection)
        {
            Logger.GetLogger("IphoneMobileConnectionState").Info("NotifyCheckIphoneDriverFailed");
        }

        internal virtual void NotifyCheckIphoneDriverSuccessful(IphoneMobileConnection mobileConnector)
        {
            Logger.GetLogger("IphoneMobileConnectionState").Info("NotifyCheckIphoneDriverSuccessful");
            // This is the only default that changes State, so any subclass that keeps it advances
            // to the service check on a successful driver check.
            mobileConnector.State = new CheckAppleMobileDeviceServiceState();
        }

        internal virtual void NotifyConnectFailed(IphoneMobileConnection mobileConnector, IphoneMobileCore.iPhoneForXYSdk iphone)
        {
            // iphone must not be null, because DeviceId is read here before the connection is
            // told.
            Logger.GetLogger("IphoneMobileConnectionState").Info("iPhone:" + iphone.DeviceId + " 已断开连接");
            // Every state forwards disconnects this way, since no subclass shown overrides this
            // method.
            mobileConnector.OnConnectFailed(iphone);
        }

        internal virtual void NotifyConnectSuccessful(IphoneMobileConnection mobileConnector, IphoneMobileCore.iPhoneForXYSdk iphone)
        {
            // Only logs; each state that handles connects overrides this to report the phone and
            // switch to IdleState.
            Logger.GetLogger("IphoneMobileConnectionState").Info("iPhone:" + iphone.DeviceId + " 已连接");
        }

        internal virtual void NotifyFindIphoneFailed(IphoneMobileConnection iphoneMobileConnection)
        {
            Logger.GetLogger("IphoneMobileConnectionState").Info("NotifyFindIphoneFailed");
        }

        internal virtual void NotifyFindIphoneSuccessful(IphoneMobileConnection iphoneMobileConnection, IphoneMobileCore.iPhoneForXYSdk iPhone)
        {
            Logger.GetLogger("IphoneMobileConnectionState").Info("NotifyFindIphoneSuccessful");
        }

        internal virtual void NotifyNeedUpdateIphoneDriver(IphoneMobileConnection iphoneMobileConnection, InstallIphoneDriverMode mode)
        {
            Logger.GetLogger("IphoneMobileConnectionState").Info("NotifyNeedUpdateIphoneDriver");
        }

        internal virtual void NotifyStartAppleMobileServiceFailed(IphoneMobileConnection mobileConnector)
        {
            Logger.GetLogger("IphoneMobileConnectionState").Info("NotifyStartAppleMobileServiceFailed");
        }

        internal virtual void NotifyStartAppleMobileServiceSuccessful(IphoneMobileConnection mobileConnector)
        {
            Logger.GetLogger("IphoneMobileConnectionState").Info("NotifyStartAppleMobileServiceSuccessful");
        }

        internal virtual void Stop()
        {
            Logger.GetLogger("IphoneMobileConnectionState").Info("Stop");
        }
    }
}
