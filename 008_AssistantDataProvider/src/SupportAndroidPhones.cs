/*
 * Loads a comma-separated list of supported phones once and looks entries up by USB ID. init must
 * run with the model-list setting on before get_phone is called, or get_phone throws.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using LOGGER = Logger.Logger;

namespace AssistantDataProvider
{
    public class SupportAndroidPhones
    {
        static string class_name = "saps." + "lx";
        static Dictionary<string, SupportAndroidPhone> s_support_android_phone = null;

        public static void init()
        {
            if (QueryConfig.EnableModelListCallBack == false)
            {
                return;
            }
            // The dictionary is assigned before the file is read, so later calls return here even
            // if the first read threw.
            if (s_support_android_phone != null) return;
            s_support_android_phone = new Dictionary<string, SupportAndroidPhone>();
            // A relative name, resolved against the process's current directory.
            string strFile = "SupportCloudPhones.csv";
            StreamReader sr = new StreamReader(strFile);
            string line;
            while ((line = sr.ReadLine()) != null)
            {
                // A plain split with no quote handling. A line with fewer than four fields throws
                // IndexOutOfRangeException and ends the load; extra fields are ignored.
                string[] split_str = line.Split(',');
                SupportAndroidPhone phone = new SupportAndroidPhone();
                phone.HID = split_str[0];
                phone.Name = split_str[1];
                phone.DriverID = split_str[2];
                phone.UsbID = split_str[3];
                // When a USB ID appears more than once, the first line wins.
                if (s_support_android_phone.ContainsKey(phone.UsbID) == false)
                {
                    s_support_android_phone.Add(phone.UsbID, phone);
                }
            }
            sr.Close();
        }
        public static SupportAndroidPhone get_phone(string usb_id)
        {
            if (s_support_android_phone == null)
            {
                throw (new Exception("尝试访问未初始化的支持型号列表"));
            }
            // The lookup is case-sensitive and returns null for an unknown ID.
            if (s_support_android_phone.ContainsKey(usb_id))
            {
                return s_support_android_phone[usb_id];
            }
            else
            {
                return null;
            }
        }
    }
}
