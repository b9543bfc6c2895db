using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace Tools
{
    /// <summary>Addresses of this PC's network card: the first one that is up and not loopback.</summary>
    public static class IPTool
    {
        /// <summary>Its IPv4 address, e.g. "192.168.1.20"; string.Empty when there is none.</summary>
        public static string FindLocalIp()
        {
            NetworkInterface card = FindCard();
            if (card != null)
            {
                foreach (UnicastIPAddressInformation address in card.GetIPProperties().UnicastAddresses)
                {
                    if (address.Address.AddressFamily == AddressFamily.InterNetwork)
                    {
                        return address.Address.ToString();
                    }
                }
            }
            return string.Empty;
        }

        /// <summary>Its MAC address as 12 hex digits, e.g. "001A2B3C4D5E"; string.Empty when there is none.</summary>
        public static string FindMacAddr()
        {
            NetworkInterface card = FindCard();
            return card == null ? string.Empty : card.GetPhysicalAddress().ToString();
        }

        private static NetworkInterface FindCard()
        {
            foreach (NetworkInterface card in NetworkInterface.GetAllNetworkInterfaces())
            {
                if (card.OperationalStatus == OperationalStatus.Up && card.NetworkInterfaceType != NetworkInterfaceType.Loopback
                    && card.GetPhysicalAddress().GetAddressBytes().Length > 0)
                {
                    return card;
                }
            }
            return null;
        }
    }
}
