/*
 * Carries four string values, UsbID, HID, DriverID and Name, each exposed as a read/write property
 * over its own private field with no validation or conversion.
 */
namespace AssistantDataProvider
{
    public class SupportAndroidPhone
    {
        /// <summary>
        /// Each field starts as null until it is set, and the setters store null or empty values as
        /// given.
        /// </summary>
        private string m_UsbID;
        private string m_HID;
        private string m_DriverID;
        private string m_Name;

        public string UsbID
        {
            get
            {
                return m_UsbID;
            }
            set
            {
                m_UsbID = value;
            }
        }
        public string HID
        {
            get
            {
                return m_HID;
            }
            set
            {
                m_HID = value;
            }
        }
        public string DriverID
        {
            get
            {
                return m_DriverID;
            }
            set
            {
                m_DriverID = value;
            }
        }
        public string Name
        {
            get
            {
                return m_Name;
            }
            set
            {
                m_Name = value;
            }
        }
    }
}
