using System.Runtime.InteropServices;

namespace VELRINIX.UI
{
    /// <summary>
    /// user32 GetLastInputInfo's record: its size in bytes and the tick count of the last input.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct LASTINPUTINFO
    {
        public int cbSize;
        public uint dwTime;
    }
}
