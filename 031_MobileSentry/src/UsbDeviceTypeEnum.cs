namespace MobileSentry
{
    /// <summary>What a USB device was found to be.</summary>
    public enum UsbDeviceTypeEnum
    {
        Unknown,
        Android,
        iPhone
    }
}
