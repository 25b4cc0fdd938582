/*
 * Checks the COM server plumbing in the test process. The first test registers the gateway's class
 * factory with COM and creates the object through CoCreateInstance. It checks that IUnknown and
 * IDispatch requests both return the one gateway singleton, and that other interfaces and
 * aggregation are refused. After revocation, activation reports the class as not registered. The
 * other tests cover the generic class factory and regasm's registry hooks.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using Xunit;

namespace OutlookPresenceGw.Tests
{
    public class ComServerTests
    {
        [DllImport("ole32.dll")]
        static extern int CoCreateInstance([In] ref Guid rclsid, IntPtr pUnkOuter, uint dwClsContext, [In] ref Guid riid, out IntPtr ppv);

        /// <summary>
        /// The HRESULT that CoCreateInstance returns once no class object is registered for the id.
        /// </summary>
        const int REGDB_E_CLASSNOTREG = unchecked((int)0x80040154);

        [Fact]
        public void TheClassObjectHandsOutTheOneGatewayObject()
        {
            // Logging is switched off before the gateway is touched.
            LOG.gCurrentDebugLevel = LOG.BTBCOLLogLevel.BTBCOL_NOLOG;
            Guid clsid = new Guid(BTBCPresenceGwInterface.ClassId);
            Guid unknown = new Guid("00000000-0000-0000-C000-000000000046");
            Guid dispatch = new Guid("00020400-0000-0000-C000-000000000046");
            Guid other = typeof(IClassFactory).GUID;
            IntPtr created, refused;
            uint cookie;
            // MULTIPLEUSE lets every CoCreateInstance below use the same registered factory; the
            // cookie is needed to revoke it.
            Assert.Equal(0, Win32.CoRegisterClassObject(clsid, new CSSimpleObjectClassFactory(), CLSCTX.LOCAL_SERVER, REGCLS.MULTIPLEUSE, out cookie));
            try
            {
                Assert.Equal(0, CoCreateInstance(ref clsid, IntPtr.Zero, (uint)CLSCTX.LOCAL_SERVER, ref unknown, out created));
                Assert.Same(BTBCPresenceGwInterface.getBTBCPresenceGwInterfaceObj(), Marshal.GetObjectForIUnknown(created));
                // IDispatch is also accepted and yields the same singleton.
                Assert.Equal(0, CoCreateInstance(ref clsid, IntPtr.Zero, (uint)CLSCTX.LOCAL_SERVER, ref dispatch, out refused));
                Assert.Same(BTBCPresenceGwInterface.getBTBCPresenceGwInterfaceObj(), Marshal.GetObjectForIUnknown(refused));

                // An interface the gateway does not implement gives E_NOINTERFACE.
                Assert.Equal(Win32.E_NOINTERFACE, CoCreateInstance(ref clsid, IntPtr.Zero, (uint)CLSCTX.LOCAL_SERVER, ref other, out refused));
                // Passing an outer unknown asks for aggregation, which the factory refuses with
                // CLASS_E_NOAGGREGATION.
                Assert.Equal(Win32.CLASS_E_NOAGGREGATION, CoCreateInstance(ref clsid, created, (uint)CLSCTX.LOCAL_SERVER, ref unknown, out refused));
            }
            finally
            {
                // Revoked in finally, so a failed assertion does not leave the class registered
                // for other tests.
                Win32.CoRevokeClassObject(cookie);
            }
            // After revocation, the same activation reports the class as not registered.
            Assert.Equal(REGDB_E_CLASSNOTREG, CoCreateInstance(ref clsid, IntPtr.Zero, (uint)CLSCTX.LOCAL_SERVER, ref unknown, out refused));
        }

        [Fact]
        public void TheGenericClassFactoryHandsOutTheInterfaceAskedFor()
        {
            LOG.gCurrentDebugLevel = LOG.BTBCOLLogLevel.BTBCOL_NOLOG;
            Guid unknown = new Guid("00000000-0000-0000-C000-000000000046");
            Guid other = typeof(IClassFactory).GUID;
            IntPtr created, refused;
            // The generic factory is built for a type and a name, and creates that type on
            // request.
            IClassFactory factory = ClassFactory.Create<BTBCContactManager>("gateway");
            Assert.Equal(0, factory.CreateInstance(IntPtr.Zero, ref unknown, out created));
            Assert.IsType<BTBCContactManager>(Marshal.GetObjectForIUnknown(created));
            Assert.Equal(Win32.E_NOINTERFACE, factory.CreateInstance(IntPtr.Zero, ref other, out refused));
        }

        [Fact]
        public void RegasmsHooksRegisterTheProgramAsALocalServerAndUnregisterIt()
        {
            string key = @"CLSID\{" + BTBCPresenceGwInterface.ClassId + "}";
            // What regasm itself writes for the class, in-process.
            Registry.ClassesRoot.CreateSubKey(key + @"\InprocServer32").Close();

            // Register writes LocalServer32 pointing at the gateway assembly and deletes the
            // InprocServer32 key that regasm made.
            BTBCPresenceGwInterface.Register(typeof(BTBCPresenceGwInterface));
            using (RegistryKey server = Registry.ClassesRoot.OpenSubKey(key + @"\LocalServer32"))
                Assert.Equal(typeof(BTBCPresenceGwInterface).Assembly.Location, server.GetValue(""));
            Assert.Null(Registry.ClassesRoot.OpenSubKey(key + @"\InprocServer32"));

            // Unregister removes LocalServer32; the test checks only that key, not the class key.
            BTBCPresenceGwInterface.Unregister(typeof(BTBCPresenceGwInterface));
            Assert.Null(Registry.ClassesRoot.OpenSubKey(key + @"\LocalServer32"));
        }
    }
}
