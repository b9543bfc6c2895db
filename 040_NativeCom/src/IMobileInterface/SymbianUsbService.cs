/*
 * Defines the managed contract for a connected phone, covering connection info, application
 * install and listing, and contact, SMS and call-log transfer through files. It implements that
 * contract by forwarding each call through the native service's vtable. Native return codes come
 * back unchanged, and the wrappers treat 0 as success. Methods that return text allocate an
 * unmanaged buffer and let the native side fill it, then copy the result into a managed string
 * only when the call returns 0. The count getters and IsPCSuitConnect report the out value and
 * drop the native return code.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using IMobileInterface;
namespace IMobileInterface
{
    /// <summary>
    /// Managed copy of the native connection record; GetConnectInfo fills both fields from
    /// tagCONNECT_INFO.
    /// </summary>
    public struct CONNECT_INFO
    {
        public string strSerialNumber;
        public string strDeviceName;
    }
    /// <summary>
    /// Holds the four fields that ListApplications copies out of each native tagAPPLICATION_INFO;
    /// the UID is cut to its first 8 characters.
    /// </summary>
    public struct APPLICATION_INFO
    {
        public String pstrName;
        public String pstrVendor;
        public String pstrVersion;
        public String pstrUID;
    }
    public interface IDeviceManager
    {
        /// <summary>
        /// Implemented by NativeCom.SymbianUsbDM, which returns the native result, or -1 if the
        /// call throws.
        /// </summary>
        int RegisterDeviceNotifyObserver(IDeviceNotifyObserver observer);
    }
    /// <summary>
    /// OnConnect receives a new NativeCom.SymbianUsbService wrapper for each native notification,
    /// while OnDisConnect gets only the serial number.
    /// </summary>
    public interface IDeviceNotifyObserver
    {
        void OnConnect(IMobileService mobileService);
        void OnDisConnect(string strSerialNumber);
    }
    public interface IMobileService
    {
        bool IsPCSuitConnect();
        int GetConnectInfo(ref CONNECT_INFO infoConnect);
        int InstallSis(string strPCPathFileName);
        int InstallJava(string strPCJadFile, string strPCJarFile);
        /// <summary>
        /// Results are appended to the caller's list, which must already exist; entries already in
        /// it are kept.
        /// </summary>
        int ListApplications(ref List<APPLICATION_INFO> arrayAppInfo); 
		int GetMobileInfo(ref String strMobileInfo);  
        int ReadContact(ref String strContactFileName);
        int WriteContact(String strContactFileName);
        int ReadSMS(ref String strSMSFileName);
        int WriteSMS(String strSMSFileName);
        int ReadCallLog(ref String strCallLogFileName);
        int WriteCallLog(String strCallLogFileName);
        int GetContactCount();
        int GetSMSCount();
        int GetCallLogCount();
        /// <summary>
        /// nBegin and nEnd are handed to the native side unchanged.
        /// </summary>
        int ReadContactPartial(int nBegin, int nEnd, ref String strContactFileName);
        int ReadSMSPartial(int nBegin, int nEnd, ref String strSMSFileName);
        int ReadCallLogPartial(int nBegin, int nEnd, ref String strCallLogFileName);
        int ReplaceContact(String strContactFileName);
        int ReplaceSMS(String strSMSFileName);
        int ReplaceCallLog(String strCallLogFileName);
        int UpdateContact(String strContactFileName);
        int UpdateSMS(String strSMSFileName);
        int UpdateCallLog(String strCallLogFileName);
        void SetDelayTime(int nSecond);

    }
}
namespace NativeCom
{
    /// <summary>
    /// Wraps a native service pointer received in OnConnect. The constructor copies the native
    /// vtable into m_vtbl as delegates, so each method is one call through that table with m_pThis
    /// as first argument; the inherited finalizer calls Release once on the pointer.
    /// </summary>
    public class SymbianUsbService : ServiceInterfaceImp<IMobileServiceVtbl>, IMobileService
    {
        public SymbianUsbService(IntPtr pThis)
        {
            m_pThis = pThis;
            InitInterfaceVtbl();
        }
        public bool IsPCSuitConnect()
        {
            int bRet = 0;
            // The native return value is discarded; any nonzero out value means connected, so 1
            // and -1 both give true.
            m_vtbl.fnIsPCSuitConnect(m_pThis, out bRet);

            return bRet == 0 ? false : true;
        }
        public int GetConnectInfo(ref IMobileInterface.CONNECT_INFO infoConnect)
        {
            // Sized for tagCONNECT_INFO, two string pointers, so the native side can write the
            // pointers in place.
            IntPtr pInfo = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(tagCONNECT_INFO)));
            int nRet = m_vtbl.fnGetConnectInfo(m_pThis, pInfo);
            if (0 == nRet)
            {
                // PtrToStructure copies both wide strings into managed strings, which is why the
                // block can be freed before the fields are assigned.
                tagCONNECT_INFO nativeInfo = (tagCONNECT_INFO)Marshal.PtrToStructure(pInfo, typeof(tagCONNECT_INFO));
                Marshal.FreeHGlobal(pInfo);
                
                infoConnect.strSerialNumber = nativeInfo.strSerialNumber ;
                infoConnect.strDeviceName = nativeInfo.strDeviceName;

            }
            return nRet;


        }
        public int InstallSis(string strPCPathFileName)
        {
            return m_vtbl.fnInstallSis(m_pThis, strPCPathFileName);
        }
        public int InstallJava(string strPCJadFile, string strPCJarFile)
        {
            return m_vtbl.fnInstallJava(m_pThis, strPCJadFile, strPCJarFile);
        }
        public int ListApplications(ref List<IMobileInterface.APPLICATION_INFO> arrayAppInfo)
        {
            int nCount = -1;
            IntPtr ppInfo = IntPtr.Zero;

            // On success the native side returns a count and a pointer to a contiguous array of
            // tagAPPLICATION_INFO records.
            int nRet = m_vtbl.fnListApplications(m_pThis, out nCount, out ppInfo);
            if (0 == nRet)
            {
                for (int i = 0; i < nCount; ++i)
                {
                    // Element i starts i record sizes past the base; with the 44-byte record of a
                    // 32-bit process, element 2 starts at base + 88. The base is widened to Int64
                    // before the offset is added.
                    long start = ppInfo.ToInt64() + i * Marshal.SizeOf(typeof(tagAPPLICATION_INFO));
                    tagAPPLICATION_INFO info = (tagAPPLICATION_INFO)Marshal.PtrToStructure(new IntPtr(start), typeof(tagAPPLICATION_INFO));

                    IMobileInterface.APPLICATION_INFO appinfo = new IMobileInterface.APPLICATION_INFO();
                    appinfo.pstrName = info.pstrName;
                    appinfo.pstrUID = info.pstrUID.Substring(0, 8);
                    appinfo.pstrVendor = info.pstrVendor;
                    appinfo.pstrVersion = info.pstrVersion;
                    arrayAppInfo.Add(appinfo);
                }

            }

            return nRet;
        }
		public int GetMobileInfo(ref string strMobileInfo)
        {
            // 520 bytes hold 260 UTF-16 characters; PtrToStringUni reads up to the first null
            // character, so the native side must end the text within that space.
            IntPtr pInfo = Marshal.AllocHGlobal(2 * 260);
            int nRet = m_vtbl.fnGetMobileInfo(m_pThis,pInfo);
            if (0 == nRet)
            {                
                strMobileInfo = Marshal.PtrToStringUni(pInfo);
				Marshal.FreeHGlobal(pInfo);
            }
            return nRet;
            
        }
        public int ReadContact(ref string strContactFileName)
        {
            // Same buffer pattern as GetMobileInfo: the native side writes the file name, and the
            // ref argument is set only when the call returns 0, otherwise it keeps the caller's
            // value.
            IntPtr pContactFile = Marshal.AllocHGlobal(2 * 260);
            int nRet = m_vtbl.fnReadContact(m_pThis, pContactFile);
            if (0 == nRet)
            {
                strContactFileName = Marshal.PtrToStringUni(pContactFile);
                Marshal.FreeHGlobal(pContactFile);
            }
            return nRet;

        }
        public int WriteContact(string strContactFileName)
        {
            // The managed string is marshalled as a null-terminated UTF-16 pointer for the
            // duration of the call.
            return m_vtbl.fnWriteContact(m_pThis, strContactFileName);
        }
        public int ReadSMS(ref string strSMSFileName)
        {
            IntPtr pSMSFile = Marshal.AllocHGlobal(2 * 260);
            int nRet = m_vtbl.fnReadSMS(m_pThis, pSMSFile);
            
            if (0 == nRet)
            {
                strSMSFileName = Marshal.PtrToStringUni(pSMSFile);
                Marshal.FreeHGlobal(pSMSFile);
            }
                       
            return nRet;
        }
        public int WriteSMS(string strSMSFileName)
        {
            return m_vtbl.fnWriteSMS(m_pThis, strSMSFileName);
        }
        public int ReadCallLog(ref string strCallLogFileName)
        {
            IntPtr pCallLogFile = Marshal.AllocHGlobal(2 * 260);
            int nRet = m_vtbl.fnReadCallLog(m_pThis, pCallLogFile);

            if (0 == nRet)
            {
                strCallLogFileName = Marshal.PtrToStringUni(pCallLogFile);
                Marshal.FreeHGlobal(pCallLogFile);
            }
            return nRet;
        }
        public int WriteCallLog(string strCallLogFileName)
        {
            return m_vtbl.fnWriteCallLog(m_pThis, strCallLogFileName);
        }


        public int GetContactCount()
        {
            int nContactCount = -1;
            // The native return code is ignored; the caller gets whatever the native side wrote to
            // the out parameter.
            m_vtbl.fnGetContactCount(m_pThis, out nContactCount);          
            return nContactCount;
        }
        public int GetSMSCount()
        {
            int nSMSCount = -1;
            m_vtbl.fnGetSMSCount(m_pThis, out nSMSCount);            
            return nSMSCount;
        }
        public int GetCallLogCount()
        {
            int nCallLogCount = -1;
            m_vtbl.fnGetCallLogCount(m_pThis, out nCallLogCount);           
            return nCallLogCount;
        }
        public int ReadContactPartial(int nStart, int nEnd, ref string strContactFileName)
        {
            IntPtr pContactFile = Marshal.AllocHGlobal(2 * 260);
            // nStart and nEnd go through unchanged; the result arrives as a file name in the same
            // 520-byte buffer layout as ReadContact.
            int nRet = m_vtbl.fnReadContactPartial(m_pThis, nStart, nEnd, pContactFile);
            if (0 == nRet)
            {
                strContactFileName = Marshal.PtrToStringUni(pContactFile);
                Marshal.FreeHGlobal(pContactFile);
            }

            return nRet;
        }
        public int ReadSMSPartial(int nStart, int nEnd, ref string strSMSFileName)
        {
            IntPtr pSMSFile = Marshal.AllocHGlobal(2 * 260);
            int nRet = m_vtbl.fnReadSMSPartial(m_pThis, nStart, nEnd, pSMSFile);

            if (0 == nRet)
            {
                strSMSFileName = Marshal.PtrToStringUni(pSMSFile);
                Marshal.FreeHGlobal(pSMSFile);
            }
            return nRet;
        }
        public int ReadCallLogPartial(int nStart, int nEnd, ref string strCallLogFileName)
        {
            IntPtr pCallLogFile = Marshal.AllocHGlobal(2 * 260);
            int nRet = m_vtbl.fnReadCallLogPartial(m_pThis, nStart, nEnd, pCallLogFile);
            if (0 == nRet)
            {
                strCallLogFileName = Marshal.PtrToStringUni(pCallLogFile);
                Marshal.FreeHGlobal(pCallLogFile);
            }
            return nRet;

        }
        public int ReplaceContact(string strContactFileName)
        {
            return m_vtbl.fnReplaceContact(m_pThis, strContactFileName);
        }
        public int ReplaceSMS(string strSMSFileName)
        {
            return m_vtbl.fnReplaceSMS(m_pThis, strSMSFileName);
        }
        public int ReplaceCallLog(string strCallLogFileName)
        {
            return m_vtbl.fnReplaceCallLog(m_pThis, strCallLogFileName);
        }
        public int UpdateContact(string strContactFileName)
        {
            return m_vtbl.fnUpdateContact(m_pThis, strContactFileName);
        }
        public int UpdateSMS(string strSMSFileName)
        {
            return m_vtbl.fnUpdateSMS(m_pThis, strSMSFileName);
        }
        public int UpdateCallLog(string strCallLogFileName)
        {
            return m_vtbl.fnUpdateCallLog(m_pThis, strCallLogFileName);
        }
        public void SetDelayTime(int nSecond)
        {
            // The native result is dropped, as the interface method returns void.
            m_vtbl.fnSetDelayTime(m_pThis, nSecond);
        }
    }
}
