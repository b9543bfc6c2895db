using System;

namespace Tools
{
    /// <summary>
    /// Who and what the statistics are about: the logged-in user (set at login) and this PC.
    /// </summary>
    public class MonitorInfo
    {
        private static readonly MonitorInfo instance = new MonitorInfo();

        public static MonitorInfo GetInstance()
        {
            return instance;
        }

        public string UserId { get; set; }

        public string UserName { get; set; }

        public string ChannelId { get; set; }

        public string RegionId { get; set; }

        public string CpStaffId { get; set; }

        /// <summary>The client type's number, as the statistics report it.</summary>
        public string ClientTypeId { get; set; }

        /// <summary>This PC's MAC address (IPTool.FindMacAddr).</summary>
        public string MacAddress
        {
            get { return IPTool.FindMacAddr(); }
        }

        /// <summary>This PC's id: the MD5 of its machine name and MAC address.</summary>
        public string DeviceId
        {
            get { return MD5Helper.GetMd5OfString(Environment.MachineName + MacAddress); }
        }
    }
}
