using System;

namespace MobileUtil2
{
    /// <summary>
    /// Battery state; Status may be compared with the constants below.
    /// </summary>
    public class BatteryInformation
    {
        public const String STATUS_CHARGING = "CHARGING"; 
        public const String STATUS_FULL = "FULL";

        /// <summary>
        /// Charge level as reported by the device.
        /// </summary>
        public int Level;
        public String Health;
        public String Status;

    }
}
