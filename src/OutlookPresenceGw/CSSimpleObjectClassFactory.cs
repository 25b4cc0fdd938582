/*
 * Class factory the COM server registers. Each CreateInstance call returns an interface pointer to
 * the one shared BTBCPresenceGwInterface object rather than a new object.
 */
using System;
using System.Runtime.InteropServices;

using BroadsoftCollabLib;
namespace OutlookPresenceGw
{
    class CSSimpleObjectClassFactory : IClassFactory
    {
        public int CreateInstance(
           IntPtr pUnkOuter,
           ref System.Guid riid,
           out IntPtr ppvObject)
        {
            ppvObject = IntPtr.Zero;

            // Aggregation is refused by throwing CLASS_E_NOAGGREGATION, which interop hands back
            // to COM as that HRESULT.
            if (IntPtr.Zero != pUnkOuter)
            {
                Marshal.ThrowExceptionForHR(Win32.CLASS_E_NOAGGREGATION);
            }

            // Accepts the class's own CLSID or two fixed interface IDs, and any other riid gets
            // E_NOINTERFACE. Whichever one is asked for, the pointer returned is for
            // IUCOfficeIntegration.
            if (riid == new Guid(BTBCPresenceGwInterface.ClassId) ||
                riid == new Guid("00020400-0000-0000-C000-000000000046") ||
                riid == new Guid("00000000-0000-0000-C000-000000000046"))
            {
                ppvObject = Marshal.GetComInterfaceForObject(BTBCPresenceGwInterface.getBTBCPresenceGwInterfaceObj(), typeof(IUCOfficeIntegration));
            }
            else
            {
                Marshal.ThrowExceptionForHR(Win32.E_NOINTERFACE);
            }

            return Win32.S_OK;
        }

        /// <summary>
        /// Does nothing and reports success. Process lifetime is managed by the server's own lock
        /// count instead.
        /// </summary>
        public int LockServer(bool fLock)
        {
            return Win32.S_OK;
        }
    }
}
