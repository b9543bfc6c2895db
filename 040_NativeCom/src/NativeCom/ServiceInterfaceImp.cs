/*
 * Wraps a pointer to a native COM-style object. InitInterfaceVtbl, which needs m_pThis set first,
 * reads the object's vtable pointer and then the vtable itself into a struct of delegates. The
 * finalizer calls Release once through the first three slots.
 */
using System;
using System.Runtime.InteropServices;
using Logger;
namespace NativeCom
{
    public class ServiceInterfaceImp<InterfaceVtbl>
    {
        // data member
        protected IUnknown m_unknown;
        protected InterfaceVtbl m_vtbl;
        protected IntPtr m_pThis;
        protected void InitInterfaceVtbl()
        {
            try
            {
                m_unknown = (IUnknown)Marshal.PtrToStructure(m_pThis, typeof(IUnknown));
                m_vtbl = (InterfaceVtbl)Marshal.PtrToStructure(m_unknown.lpVtbl, typeof(InterfaceVtbl));
            }
            catch (Exception ex)
            {
                Logger.Logger.GetLogger(this).Error("symbian", ex);
            }
        }
        ~ServiceInterfaceImp()
        {
            try
            {
                IUnknownVtbl unknownVtbl = (IUnknownVtbl)Marshal.PtrToStructure(m_unknown.lpVtbl, typeof(IUnknownVtbl));
                // Releases the single reference this wrapper holds; a failure is logged, not
                // thrown.
                unknownVtbl.fnRelease(m_pThis);
            }
            catch (Exception ex)
            {
                Logger.Logger.GetLogger(this).Error("~symbian", ex);
            }
        }
    }
}
