/*
 * Builds an unmanaged COM-style object for a managed observer so native code can call back into
 * it. InitInterfaceVtbl fills the three IUnknown slots and copies the whole vtable of delegates
 * into one unmanaged block. It writes a pointer to that block into a second block, which becomes
 * m_pThis, and the finalizer frees both.
 */
using System;
using System.Runtime.InteropServices;
using IMobileInterface;
using Logger;
namespace NativeCom
{
    class ObserverInterfaceImp<InterfaceVtbl>
    {
        // data member
        protected IUnknown m_unknown;
        protected InterfaceVtbl m_vtbl;
        public IntPtr m_pThis;

        protected void InitInterfaceVtbl(ref IUnknownVtbl unknownVtbl)
        {
            unknownVtbl.fnQueryInterface = new IUnknownVtbl_QueryInterface(IUnknownVtblImp.QueryInterface);
            unknownVtbl.fnAddRef = new IUnknownVtbl_AddRef(IUnknownVtblImp.AddRef);
            unknownVtbl.fnRelease = new IUnknownVtbl_Release(IUnknownVtblImp.Release);
            // StructureToPtr below snapshots m_vtbl, turning each delegate into a function
            // pointer, so every slot has to be set before this point.
            m_unknown.lpVtbl = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(InterfaceVtbl)));
            Marshal.StructureToPtr(m_vtbl, m_unknown.lpVtbl, false);
            m_pThis = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(IUnknown)));
            Marshal.StructureToPtr(m_unknown, m_pThis, false);

        }
        ~ObserverInterfaceImp()
        {
            Marshal.FreeHGlobal(m_unknown.lpVtbl);
            Marshal.FreeHGlobal(m_pThis);
        }
    }
  
    class IUnknownVtblImp
    {
        /// <summary>
        /// Each call succeeds without returning an interface, and AddRef and Release return 0
        /// without counting, so the unmanaged blocks live exactly as long as the managed object's
        /// finalizer allows.
        /// </summary>
        static public int QueryInterface(IntPtr pThis, ref GUID riid, ref IntPtr ppvObject)
        {
            ppvObject = IntPtr.Zero;
            return 0;
        }
        static public uint AddRef(IntPtr pThis)
        {
            return 0;
        }
        static public uint Release(IntPtr pThis)
        {
            return 0;
        }
    }
}
