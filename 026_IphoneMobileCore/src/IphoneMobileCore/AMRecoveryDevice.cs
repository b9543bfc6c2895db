namespace IphoneMobileCore
{
    /// <summary>
    /// A phone in recovery mode in the older core; only its type is used, by
    /// DeviceNotificationEventArgs.
    /// </summary>
    internal class AMRecoveryDevice
    {
    }
}
