/*
 * Declares the standard COM class-factory interface, so managed code can create objects and lock
 * the server for COM clients.
 */
namespace ASCOM.ObCo_srv {
    using System;
    using System.Management;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// Method order must match the native vtable, because ComImport with IUnknown layout maps
    /// members by position.
    /// </summary>
    [ComVisible(false), ComImport, Guid("00000001-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IClassFactory {
        void CreateInstance(IntPtr pUnkOuter, ref Guid riid, out IntPtr ppvObject);
        void LockServer(bool fLock);
    }
}
