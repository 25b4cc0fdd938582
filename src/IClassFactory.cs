/*
 * Declares the standard COM IClassFactory interface under its fixed IID; PreserveSig makes both
 * methods return their HRESULT as an int rather than throw.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[ComImport, ComVisible(false), Guid("00000001-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
interface IClassFactory
{
    [MethodImpl(MethodImplOptions.PreserveSig)]
    int CreateInstance([In] IntPtr pUnkOuter, [In] ref Guid riid, out IntPtr ppvObject);
    [MethodImpl(MethodImplOptions.PreserveSig)]
    int LockServer(bool fLock);
}
