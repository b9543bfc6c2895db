/*
 * Declares the memory layouts and calling signatures shared by the managed and native sides. These
 * are a COM-style object whose first field points to a table of function pointers, the
 * per-interface tables, the records passed across, and a stdcall delegate type for each table
 * slot. Each table struct starts with IUnknownVtbl, so its first three slots are QueryInterface,
 * AddRef and Release, and the other fields follow in declaration order. Sequential layout makes
 * field order the binary contract, and reordering, adding or removing a field shifts every later
 * slot or offset.
 */
using System;
using System.Runtime.InteropServices;

namespace NativeCom
{
    /// <summary>
    /// As native code sees it, a pointer to the object leads to this one field, which in turn leads
    /// to the vtable.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct IUnknown
    {
        // vtbl point
        public IntPtr lpVtbl;
    };
    //////////////////////////////////////////////////////////
    [StructLayout(LayoutKind.Sequential)]
    public struct IUnknownVtbl
    {
        /// <summary>
        /// Slot order matches the standard IUnknown order; ServiceInterfaceImp's finalizer reads
        /// only this three-slot prefix to reach Release.
        /// </summary>
        public IUnknownVtbl_QueryInterface fnQueryInterface;
        public IUnknownVtbl_AddRef fnAddRef;
        public IUnknownVtbl_Release fnRelease;
    };
    /// <summary>
    /// Received by reference as QueryInterface's riid; IUnknownVtblImp.QueryInterface does not read
    /// it.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct GUID
    {
        public UInt32 Data1;
        public UInt16 Data2;
        public UInt16 Data3;

        /// <summary>
        /// 8 bytes inline, passed as they are, so the whole GUID is 16 bytes.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public byte[] Data4;
    }
    //////////////////////////////////////////////////////////
    [StructLayout(LayoutKind.Sequential)]
    public struct IDeviceManagerVtbl
    {
        /// <summary>
        /// Embedded by value, not as a pointer, so the three IUnknown slots sit at the start of the
        /// table and RegisterDeviceNotifyObserver is the fourth slot.
        /// </summary>
        public IUnknownVtbl unknownVtbl;
        public IDeviceManagerVtbl_RegisterDeviceNotifyObserver fnRegisterDeviceNotifyObserver;
    };
    //////////////////////////////////////////////////////////
    [StructLayout(LayoutKind.Sequential)]
    public struct IDeviceNotifyObserverVtbl
    {
        /// <summary>
        /// Filled by the managed observer and copied into unmanaged memory; OnConnect is slot four
        /// and OnDisConnect slot five.
        /// </summary>
        public IUnknownVtbl unknownVtbl;
        public IDeviceNotifyObserverVtbl_OnConnect fnOnConnect;
        public IDeviceNotifyObserverVtbl_OnDisConnect fnOnDisConnect;
    };
    //////////////////////////////////////////////////////////
    [StructLayout(LayoutKind.Sequential)]
    public struct IMobileServiceVtbl
    {
        /// <summary>
        /// Read from native memory by ServiceInterfaceImp; the 25 slots after IUnknown must follow
        /// the native table's order, so fnSetDelayTime is the 28th pointer.
        /// </summary>
        public IUnknownVtbl unknownVtbl;
        public IMobileServiceVtbl_IsPCSuitConnect fnIsPCSuitConnect;
        public IMobileServiceVtbl_GetConnectInfo fnGetConnectInfo;
        public IMobileServiceVtbl_InstallSis fnInstallSis;
        public IMobileServiceVtbl_InstallJava fnInstallJava;
        public IMobileServiceVtbl_ListApplications fnListApplications;
        public IMobileServiceVtbl_GetMobileInfo fnGetMobileInfo;
        public IMobileServiceVtbl_ReadContact fnReadContact;
        public IMobileServiceVtbl_WriteContact fnWriteContact;
        public IMobileServiceVtbl_ReadSMS fnReadSMS;
        public IMobileServiceVtbl_WriteSMS fnWriteSMS;
        public IMobileServiceVtbl_ReadCallLog fnReadCallLog;
        public IMobileServiceVtbl_WriteCallLog fnWriteCallLog;
        public IMobileServiceVtbl_GetContactCount fnGetContactCount;
        public IMobileServiceVtbl_GetSMSCount fnGetSMSCount;
        public IMobileServiceVtbl_GetCallLogCount fnGetCallLogCount;
        public IMobileServiceVtbl_ReadContactPartial fnReadContactPartial;
        public IMobileServiceVtbl_ReadSMSPartial fnReadSMSPartial;
        public IMobileServiceVtbl_ReadCallLogPartial fnReadCallLogPartial;
        public IMobileServiceVtbl_ReplaceContact fnReplaceContact;        
        public IMobileServiceVtbl_ReplaceSMS fnReplaceSMS;
        public IMobileServiceVtbl_ReplaceCallLog fnReplaceCallLog;
        public IMobileServiceVtbl_UpdateContact fnUpdateContact;
        public IMobileServiceVtbl_UpdateSMS fnUpdateSMS;
        public IMobileServiceVtbl_UpdateCallLog fnUpdateCallLog;
        public IMobileServiceVtbl_SetDelayTime fnSetDelayTime;
    };

    //////////////////////////////////////////////////////////
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    public struct tagCONNECT_INFO
    {
        /// <summary>
        /// Both fields are native pointers to null-terminated UTF-16 strings, so the struct is two
        /// pointers wide: 8 bytes in a 32-bit process, 16 in a 64-bit one.
        /// </summary>
        [MarshalAs(UnmanagedType.LPWStr)]
        public string strSerialNumber;

        [MarshalAs(UnmanagedType.LPWStr)]
        public string strDeviceName;
    };
    //////////////////////////////////////////////////////////
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    public struct tagAPPLICATION_INFO
    {
        /// <summary>
        /// All eleven fields are marshalled for each record although ListApplications copies only
        /// name, vendor, version and UID, because each field's size fixes the next one's offset and
        /// the total sets the array stride; in a 32-bit process every field is 4 bytes, giving 44.
        /// </summary>
        public int dwSize;

        [MarshalAs(UnmanagedType.LPWStr)]
        public string pstrName;

        [MarshalAs(UnmanagedType.LPWStr)]
        public string pstrDescription;

        [MarshalAs(UnmanagedType.LPWStr)]
        public string pstrVendor;

        [MarshalAs(UnmanagedType.LPWStr)]
        public string pstrVersion;

        [MarshalAs(UnmanagedType.LPWStr)]
        public string pstrParentAppNam;

        public int dwApplicationSize;
        public int dwApplicationType;

        /// <summary>
        /// Copied as a managed string and then cut to 8 characters by ListApplications.
        /// </summary>
        [MarshalAs(UnmanagedType.LPWStr)]
        public string pstrUID;

        public int dwOptions;

        [MarshalAs(UnmanagedType.LPWStr)]
        public string pstrValue;
    };

    //////////////////////////////////////////////////////////
    [UnmanagedFunctionPointerAttribute(CallingConvention.StdCall)]
    public unsafe delegate int IUnknownVtbl_QueryInterface(IntPtr pThis, ref GUID riid, ref IntPtr ppvObject);
    /// <summary>
    /// Every delegate uses stdcall so argument cleanup matches the native table; on x86 a mismatch
    /// would unbalance the stack on each call.
    /// </summary>
    [UnmanagedFunctionPointerAttribute(CallingConvention.StdCall)]
    public unsafe delegate uint IUnknownVtbl_AddRef(IntPtr pThis);
    [UnmanagedFunctionPointerAttribute(CallingConvention.StdCall)]
    public unsafe delegate uint IUnknownVtbl_Release(IntPtr pThis);


    /// <summary>
    /// pObserver takes the observer's m_pThis block, not a managed reference.
    /// </summary>
    [UnmanagedFunctionPointerAttribute(CallingConvention.StdCall)]
    public unsafe delegate int IDeviceManagerVtbl_RegisterDeviceNotifyObserver(IntPtr This, IntPtr pObserver);


    /// <summary>
    /// DeviceNotifyObserverImp.OnConnect turns the raw service pointer into a
    /// NativeCom.SymbianUsbService, whose finalizer later calls Release on it.
    /// </summary>
    [UnmanagedFunctionPointerAttribute(CallingConvention.StdCall)]
    public unsafe delegate void IDeviceNotifyObserverVtbl_OnConnect(IntPtr pThis, IntPtr pMobileService);
    /// <summary>
    /// The serial number arrives as a UTF-16 pointer and is marshalled into a managed string before
    /// OnDisConnect runs.
    /// </summary>
    [UnmanagedFunctionPointerAttribute(CallingConvention.StdCall)]
    public unsafe delegate void IDeviceNotifyObserverVtbl_OnDisConnect(IntPtr pThis,
        [MarshalAs(UnmanagedType.LPWStr)] String strSerialNumber);

    /// <summary>
    /// Returns a status code and writes the flag as an int, which IsPCSuitConnect maps to bool.
    /// </summary>
    [UnmanagedFunctionPointerAttribute(CallingConvention.StdCall)]
    public unsafe delegate int IMobileServiceVtbl_IsPCSuitConnect(IntPtr pThis, out int bIsPCSuitConnect);
    /// <summary>
    /// Takes a caller-allocated block of tagCONNECT_INFO size; the native side writes the two
    /// string pointers into it.
    /// </summary>
    [UnmanagedFunctionPointerAttribute(CallingConvention.StdCall)]
    public unsafe delegate int IMobileServiceVtbl_GetConnectInfo(IntPtr pThis, IntPtr pConnectInfo);
    [UnmanagedFunctionPointerAttribute(CallingConvention.StdCall)]
    public unsafe delegate int IMobileServiceVtbl_InstallSis(IntPtr pThis,
        [MarshalAs(UnmanagedType.LPWStr)] String strPCPathFileName);
    [UnmanagedFunctionPointerAttribute(CallingConvention.StdCall)]
    public unsafe delegate int IMobileServiceVtbl_InstallJava(IntPtr pThis,
        [MarshalAs(UnmanagedType.LPWStr)] String strPCJadFile,
        [MarshalAs(UnmanagedType.LPWStr)] String strPCJarFile);
    /// <summary>
    /// The array behind ppAppInfo is laid out as nCount consecutive tagAPPLICATION_INFO records.
    /// </summary>
    [UnmanagedFunctionPointerAttribute(CallingConvention.StdCall)]
    public unsafe delegate int IMobileServiceVtbl_ListApplications(IntPtr pThis, out int nCount, out IntPtr ppAppInfo);
    [UnmanagedFunctionPointerAttribute(CallingConvention.StdCall)]
    public unsafe delegate int IMobileServiceVtbl_GetMobileInfo(IntPtr pThis, IntPtr pMobileInfo);
    /// <summary>
    /// Despite the string-like parameter name, this is a raw buffer the wrapper allocates, and the
    /// native side writes a UTF-16 file name into it.
    /// </summary>
    [UnmanagedFunctionPointerAttribute(CallingConvention.StdCall)]
    public unsafe delegate int IMobileServiceVtbl_ReadContact(IntPtr pThis, IntPtr strContactFileName);
    [UnmanagedFunctionPointerAttribute(CallingConvention.StdCall)]
    public unsafe delegate int IMobileServiceVtbl_WriteContact(IntPtr pThis,
        [MarshalAs(UnmanagedType.LPWStr)] String strContactFileName);
    [UnmanagedFunctionPointerAttribute(CallingConvention.StdCall)]
    public unsafe delegate int IMobileServiceVtbl_ReadSMS(IntPtr pThis, IntPtr strSMSFileName);
    [UnmanagedFunctionPointerAttribute(CallingConvention.StdCall)]
    public unsafe delegate int IMobileServiceVtbl_WriteSMS(IntPtr pThis,
        [MarshalAs(UnmanagedType.LPWStr)] String strSMSFileName);
    [UnmanagedFunctionPointerAttribute(CallingConvention.StdCall)]
    public unsafe delegate int IMobileServiceVtbl_ReadCallLog(IntPtr pThis, IntPtr strCallLogFileName);
    [UnmanagedFunctionPointerAttribute(CallingConvention.StdCall)]
    public unsafe delegate int IMobileServiceVtbl_WriteCallLog(IntPtr pThis,
        [MarshalAs(UnmanagedType.LPWStr)] String strCallLogFileName);
    [UnmanagedFunctionPointerAttribute(CallingConvention.StdCall)]
    public unsafe delegate int IMobileServiceVtbl_GetContactCount(IntPtr pThis, out int nContactCount);
    [UnmanagedFunctionPointerAttribute(CallingConvention.StdCall)]
    public unsafe delegate int IMobileServiceVtbl_GetSMSCount(IntPtr pThis, out int nSMSCount);
    [UnmanagedFunctionPointerAttribute(CallingConvention.StdCall)]
    public unsafe delegate int IMobileServiceVtbl_GetCallLogCount(IntPtr pThis, out int nCallLogCount);
    /// <summary>
    /// Same buffer contract as ReadContact, with the two indexes placed before the buffer pointer.
    /// </summary>
    [UnmanagedFunctionPointerAttribute(CallingConvention.StdCall)]
    public unsafe delegate int IMobileServiceVtbl_ReadContactPartial(IntPtr pThis, int nBegin, int nEnd, IntPtr strContactFileNamel);
    [UnmanagedFunctionPointerAttribute(CallingConvention.StdCall)]
    public unsafe delegate int IMobileServiceVtbl_ReadSMSPartial(IntPtr pThis, int nBegin, int nEnd, IntPtr strSMSFileNamell);
    [UnmanagedFunctionPointerAttribute(CallingConvention.StdCall)]
    public unsafe delegate int IMobileServiceVtbl_ReadCallLogPartial(IntPtr pThis, int nBegin, int nEnd, IntPtr strCallLogFileNamel);
    [UnmanagedFunctionPointerAttribute(CallingConvention.StdCall)]
    public unsafe delegate int IMobileServiceVtbl_ReplaceContact(IntPtr pThis, [MarshalAs(UnmanagedType.LPWStr)] String strContactFileName);
    [UnmanagedFunctionPointerAttribute(CallingConvention.StdCall)]
    public unsafe delegate int IMobileServiceVtbl_ReplaceSMS(IntPtr pThis, [MarshalAs(UnmanagedType.LPWStr)] String strSMSFileName);
    [UnmanagedFunctionPointerAttribute(CallingConvention.StdCall)]
    public unsafe delegate int IMobileServiceVtbl_ReplaceCallLog(IntPtr pThis, [MarshalAs(UnmanagedType.LPWStr)] String strCallLogFileName);
    [UnmanagedFunctionPointerAttribute(CallingConvention.StdCall)]
    public unsafe delegate int IMobileServiceVtbl_UpdateContact(IntPtr pThis, [MarshalAs(UnmanagedType.LPWStr)] String strContactFileName);
    [UnmanagedFunctionPointerAttribute(CallingConvention.StdCall)]
    public unsafe delegate int IMobileServiceVtbl_UpdateSMS(IntPtr pThis, [MarshalAs(UnmanagedType.LPWStr)] String strSMSFileName);
    [UnmanagedFunctionPointerAttribute(CallingConvention.StdCall)]
    public unsafe delegate int IMobileServiceVtbl_UpdateCallLog(IntPtr pThis, [MarshalAs(UnmanagedType.LPWStr)] String strCallLogFileName);
    /// <summary>
    /// nSecond is passed as a plain int; SetDelayTime drops the return code.
    /// </summary>
    [UnmanagedFunctionPointerAttribute(CallingConvention.StdCall)]
    public unsafe delegate int IMobileServiceVtbl_SetDelayTime(IntPtr pThis, int nSecond);
}
