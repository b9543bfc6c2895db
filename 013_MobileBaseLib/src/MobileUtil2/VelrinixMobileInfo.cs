/*
 * Holds the currently selected phone and exposes its details as read-only properties that forward
 * to that device's description object. SetCurrentMobile must be called first; until then the
 * forwarding properties return null, 0 or false instead of reading a device. The iPhone-only
 * properties go through getIphoneDes, which casts the shared description to IphoneDescription, so
 * on other device kinds they also fall back to null, 0 or false. SetCurrentMobile also derives
 * OsType from the device's type string, marks the connection as connected and clears any stored
 * battery reading.
 */
using System;
using MobileBaseLib;

namespace MobileUtil2
{
    public class VelrinixMobileInfo
    {
        /// <summary>
        /// The declared order fixes the numeric values, so a new instance reports ANDROIDMOBILE,
        /// the zero value, as its OsType until SetCurrentMobile matches another type.
        /// </summary>
        public enum OsTypes { ANDROIDMOBILE, SYMBIANMMOBILE, WINMOBILE, IPHONE };
        /// <summary>
        /// A new instance starts at INIT, the zero value; within this class only SetCurrentMobile
        /// assigns it, to CONNECTED, and other values come through the public setter.
        /// </summary>
        public enum ConnectStatus { INIT, CONNECTED, DISCONNECT };

        private VelrinixMobileInfo.OsTypes m_nOsType;
		public VelrinixMobileInfo.OsTypes OsType
		{
            get { return m_nOsType; }
            internal set { m_nOsType = value; }
		}

        private VelrinixMobileInfo.ConnectStatus m_nConnectstatus;

        public VelrinixMobileInfo.ConnectStatus Connectstatu
        {
            get { return m_nConnectstatus; }
            set { m_nConnectstatus = value; }
        }
		public string ModelName
		{
            // Like the other forwarding properties below, this returns a default (here null) when
            // no device is set; otherwise it reads the device's PhoneDes.
            get { return m_CurrentMobile == null ? null : m_CurrentMobile.PhoneDes.ModelName; }
		}
		public bool IsXiaomi
		{
            get { return m_CurrentMobile == null ? false : m_CurrentMobile.PhoneDes.IsXiaomi; }
		}

		public long SdTotalSize
		{
            // Sizes use 0 as the no-device value, which cannot be told apart from a device that
            // reports zero.
            get { return m_CurrentMobile == null ? 0L : m_CurrentMobile.PhoneDes.SdTotalSize; }
		}

		public long SdAvailableSize
		{
            get { return m_CurrentMobile == null ? 0L : m_CurrentMobile.PhoneDes.SdAvailableSize; }
		}

		public long MemoryAvailableSize
		{
            // The memory figures come from InternalAvailableSize and InternalTotalSize of the
            // description.
            get { return m_CurrentMobile == null ? 0L : m_CurrentMobile.PhoneDes.InternalAvailableSize; }
		}

		public long MemoryTotalSize
		{
            get { return m_CurrentMobile == null ? 0L : m_CurrentMobile.PhoneDes.InternalTotalSize;}
		}
        public string VendorName
		{
			get { return m_CurrentMobile == null ? null : m_CurrentMobile.PhoneDes.VendorName;}
		}
		public string Imei
		{
            get { return m_CurrentMobile == null ? null : m_CurrentMobile.PhoneDes.Imei; }
		}
        public string Imsi
        {
            get { return m_CurrentMobile == null ? null : m_CurrentMobile.PhoneDes.Imsi; }
        }
        public string OsVersion
		{
            get { return m_CurrentMobile == null ? null : m_CurrentMobile.PhoneDes.OsVersion; }
        }

        public string ModelId
		{
            // Unlike the other forwarding properties, ModelId comes from PhoneInfo.mobileInfo
            // rather than PhoneDes.
            get { return m_CurrentMobile == null ? null : m_CurrentMobile.PhoneInfo.mobileInfo.MODEL_ID; }
		}

        public string PhoneType
		{
            get { return m_CurrentMobile == null ? null : m_CurrentMobile.PhoneDes.PhoneType; }
		}

        private BatteryInformation m_BatteryInfo;

        /// <summary>
        /// The setter is internal, so outside code only reads it; it holds null until set and again
        /// after each SetCurrentMobile call.
        /// </summary>
        public BatteryInformation BatteryInfo
        {
            get { return m_BatteryInfo; }
            internal set { m_BatteryInfo = value; }
        }

        #region iphone

        public long SystemTotalCapacity
        {
            get
            {
                // The null check comes before getIphoneDes because that method dereferences
                // m_CurrentMobile without checking it.
                if (m_CurrentMobile == null)
                    return 0;
                IphoneDescription des = getIphoneDes();
                return des == null ? 0 : des.SystemTotalCapacity;
            }
        }

        public long SystemAvailableCapacity
        {
            get
            {
                if (m_CurrentMobile == null)
                    return 0;
                IphoneDescription des = getIphoneDes();
                return des == null ? 0 : des.SystemAvailableCapacity;
            }
        }

        public string Color
        {
            get
            {
                if (m_CurrentMobile == null)
                    return null;
                IphoneDescription des = getIphoneDes();
                return des == null ? null : des.Color;
            }
        }

        public string DeviceName
        {
            get
            {
                if (m_CurrentMobile == null)
                    return null;
                IphoneDescription des = getIphoneDes();
                return des == null ? null : des.DeviceName;
            }
        }

        public string FirmwareVersion
        {
            get
            {
                if (m_CurrentMobile == null)
                    return null;
                IphoneDescription des = getIphoneDes();
                return des == null ? null : des.FirmwareVersion;
            }
        }

        public string ModelType
        {
            get
            {
                if (m_CurrentMobile == null)
                    return null;
                IphoneDescription des = getIphoneDes();
                return des == null ? null : des.ModelType;
            }
        }

        public string UUID
        {
            get
            {
                if (m_CurrentMobile == null)
                    return null;
                IphoneDescription des = getIphoneDes();
                return des == null ? null : des.UUID;
            }
        }

        public string SerialNumber
        {
            get
            {
                if (m_CurrentMobile == null)
                    return null;
                IphoneDescription des = getIphoneDes();
                return des == null ? null : des.SerialNumber;
            }
        }

        public bool IsJailbreak
        {
            get
            {
                if (m_CurrentMobile == null)
                    return false;
                IphoneDescription des = getIphoneDes();
                return des == null ? false : des.IsJailbreak;
            }
        }

        public string ActivationState
        {
            get
            {
                if (m_CurrentMobile == null)
                    return null;
                IphoneDescription des = getIphoneDes();
                if (des == null)
                    return null;
				// Turns the boolean flag into a label: false gives "Unactivated", true gives
				// "Activated"; null still means no device or a non-iPhone description.
				if (!des.ActivationState)
				{
					return "Unactivated";
				}
				return "Activated";
            }
        }

        public string Storage
        {
            get
            {
                if (m_CurrentMobile == null)
                    return null;
                IphoneDescription des = getIphoneDes();
                return des == null ? null : des.Storage;
            }
        }
        #endregion


        #region iphone电池信息
        /// <summary>
        /// Asks the device for a fresh reading on every access through
        /// IIphoneMobile.GetBatteryInfo, independent of the stored BatteryInfo; a device not
        /// implementing that interface gives null.
        /// </summary>
        public BatteryInformation IphoneBattery
        {
            get
            {
                if (m_CurrentMobile == null)
                    return null;
                IIphoneMobile Device = m_CurrentMobile as IIphoneMobile;
                if (Device != null)
                    return Device.GetBatteryInfo();
                else
                    return null;
            }
        }
        #endregion

        /// <summary>
        /// Replaces the tracked device; mobile must not be null, since its Type is read right after
        /// it is stored.
        /// </summary>
        public void SetCurrentMobile(IMobile mobile)
        {
            m_CurrentMobile = mobile;
            Connectstatu = ConnectStatus.CONNECTED; //设置连接状态为连接状态
            // Matching is exact and case-sensitive on the type string; a type matching none of the
            // four leaves OsType at its previous value, so switching from an iPhone to an
            // unmatched type still reports IPHONE.
            if (mobile.Type == "Symbian Mobile")
            {
                OsType = OsTypes.SYMBIANMMOBILE;
            }
            else if (mobile.Type == "Win Mobile")
            {
                OsType = OsTypes.WINMOBILE;
            }
            else if (mobile.Type == "android")
            {
                OsType = OsTypes.ANDROIDMOBILE;
            }
            else if (mobile.Type == "Iphone")
            {
                OsType = OsTypes.IPHONE;
            }
            // Cleared so BatteryInfo does not keep a reading taken from the previously set device.
            m_BatteryInfo = null;
        }

        public PhoneDescription FullPhoneDes
        {
            get
            {
                // The as cast yields null both when no device is set and when the device is not an
                // IAndroidMobile, so no separate null check is needed.
                IAndroidMobile mobile = m_CurrentMobile as IAndroidMobile;
                return mobile == null ? null : mobile.FullPhoneDescription;
            }
        }

        /// <summary>
        /// Returns null when the description is not an IphoneDescription; callers must first ensure
        /// a device is set.
        /// </summary>
        public IphoneDescription getIphoneDes()
        {
            return m_CurrentMobile.PhoneDes as IphoneDescription;
        }

        public void SetPhoneNumber(string phoneNumber)
        {
            // Does nothing when no device or description is present; otherwise the number is
            // written into the description object the device holds, so later reads through
            // PhoneDes see it.
            if (m_CurrentMobile != null && m_CurrentMobile.PhoneDes != null)
            {
                m_CurrentMobile.PhoneDes.PhoneNumber = phoneNumber;
            }
        }

        #region Mobile

        /// <summary>
        /// Written only by SetCurrentMobile; every device property reads through this field, so
        /// they all switch together when it changes.
        /// </summary>
        private IMobile m_CurrentMobile;
        private object m_Locker;

        #endregion

        public VelrinixMobileInfo()
        {
            this.m_Locker = new object();
        }
    }
}
