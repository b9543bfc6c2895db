namespace IphoneMobileCore
{
    public enum NotificationMessage
    {
        Connected,
        Disconnected
    }
}
