/*
 * Creates the native device manager through an exported factory and lets callers register a
 * managed observer for connect and disconnect events. RegisterDeviceNotifyObserver gives native
 * code the pointer of a managed observer object that has its own unmanaged vtable. Native code
 * then calls that object's OnConnect, which wraps the service pointer, and its OnDisConnect, which
 * passes on the serial number.
 */
using System;
using System.Runtime.InteropServices;
using IMobileInterface;
using Logger;
namespace IMobileInterface
{
    public class SymbianUsbService
    {
        public static IDeviceManager Instance()
        {
            // The constructor logs native-creation failures instead of throwing, so a wrapper is
            // returned either way.
            NativeCom.SymbianUsbDM symbianUsbDM = new NativeCom.SymbianUsbDM();
            return symbianUsbDM;
        }
    }
}
namespace NativeCom
{
    public class SymbianUsbDM : ServiceInterfaceImp<IDeviceManagerVtbl>, IDeviceManager
    {
        public SymbianUsbDM()
        {
            try
            {
                // Sets m_pThis to the native object; InitInterfaceVtbl must come after, since it
                // reads the vtable through that pointer.
                NativeMethods.CreateSymbianUsbDM(ref m_pThis);
                InitInterfaceVtbl();
            }
            catch (Exception ex)
            {
                Logger.Logger.GetLogger(this).Error("SymbianUsbDM", ex);
            }

        }
        public int RegisterDeviceNotifyObserver(IMobileInterface.IDeviceNotifyObserver observer)
        {
            try
            {
                // Kept in a field so the observer, its delegates and its unmanaged blocks stay
                // reachable while native code holds the pointer; a second registration replaces
                // it.
                m_impObserver = new DeviceNotifyObserverImp(observer);
                int nRet = m_vtbl.fnRegisterDeviceNotifyObserver(m_pThis, m_impObserver.m_pThis);
                return nRet;

            }
            catch (Exception ex)
            {
                Logger.Logger.GetLogger(this).Error("RegisterDeviceNotifyObserver", ex);
                return -1;
            }
        }
        private DeviceNotifyObserverImp m_impObserver;

    }
    public class NativeMethods
    {
        [DllImport("SymbianUsb.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern int CreateSymbianUsbDM(ref IntPtr ppObj);
    }

    class DeviceNotifyObserverImp : ObserverInterfaceImp<IDeviceNotifyObserverVtbl>
    {
        public DeviceNotifyObserverImp(IDeviceNotifyObserver observer)
        {
            m_observer = observer;

            // Set before InitInterfaceVtbl, because that call copies m_vtbl into unmanaged memory
            // and later changes would not reach native callers.
            m_vtbl.fnOnConnect = new IDeviceNotifyObserverVtbl_OnConnect(OnConnect);
            m_vtbl.fnOnDisConnect = new IDeviceNotifyObserverVtbl_OnDisConnect(OnDisConnect);

            InitInterfaceVtbl(ref m_vtbl.unknownVtbl);

        }
        public void OnConnect(IntPtr pThis, IntPtr pMobileService)
        {
            // Inside NativeCom this name resolves to NativeCom.SymbianUsbService, the wrapper that
            // takes the raw native pointer.
            m_serviceSymbianUsb = new SymbianUsbService(pMobileService);
            m_observer.OnConnect(m_serviceSymbianUsb);
        }
        public void OnDisConnect(IntPtr pThis, [MarshalAs(UnmanagedType.LPWStr)] String strSerialNumber)
        {
            m_observer.OnDisConnect(strSerialNumber);
            // Cleared after the observer has run, so the wrapper can be collected once the caller
            // lets go too; its finalizer then calls Release.
            m_serviceSymbianUsb = null;
        }
        private IDeviceNotifyObserver m_observer;
        private SymbianUsbService m_serviceSymbianUsb;
    }
    

}
