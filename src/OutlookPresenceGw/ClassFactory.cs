using System;
using System.Runtime.InteropServices;
using System.Security.Permissions;

namespace OutlookPresenceGw
{
    #region ClassFactory class
    /// <summary>
    /// Implements a Class Factory for a given CoClass.
    /// </summary>
    /// <typeparam name="T">The type of the CoClass to build a Class Factory for.</typeparam>
    [SecurityPermission(SecurityAction.Demand, UnmanagedCode = true)]
    class ClassFactory<T> : IClassFactory where T : new()
    {
        private Guid clsid;
        private uint cookie;

        /// <summary>
        /// The CLSID comes from the Guid attribute of T; without one a generated GUID will not
        /// match the registry entry.
        /// </summary>
        public ClassFactory(string applicationName)
        {
            clsid = typeof(T).GUID;
        }

        /// <summary>
        /// Registers the Class Factory.
        /// </summary>
        public void RegisterClassObject()
        {
            // LOCAL_SERVER with MULTIPLEUSE lets one running process serve every activation
            // request; the returned HRESULT is ignored.
            Win32.CoRegisterClassObject(
                clsid, this,
                CLSCTX.LOCAL_SERVER,
                REGCLS.MULTIPLEUSE, out cookie);
        }
        /// <summary>
        /// Revokes the Class Factory.
        /// </summary>
        public void RevokeClassObject()
        {
            // Uses the cookie saved by RegisterClassObject; calling it before registering passes
            // zero.
            Win32.CoRevokeClassObject(cookie);
        }

        #region IClassFactory Members
        /// <summary>
        /// Every call makes a new T and hands out its riid interface; pUnkOuter is ignored, so
        /// aggregation is never refused.
        /// </summary>
        public int CreateInstance([In] IntPtr pUnkOuter, [In] ref Guid riid, out IntPtr ppvObject)
        {
            object retObject = new T();
            IntPtr pUnk = Marshal.GetIUnknownForObject(retObject);
            int hr = Marshal.QueryInterface(pUnk, ref riid, out ppvObject);
            Marshal.Release(pUnk);
            return hr;
        }
        /// <summary>
        /// Lock requests are accepted but not counted, so they never keep the process alive.
        /// </summary>
        public int LockServer(bool fLock)
        {
            return Win32.S_OK;
        }
        #endregion
    }
    #endregion
    #region ClassFactory static class
    /// <summary>
    /// Provides factory methods for creating build-in Class Factories.
    /// </summary>
    static class ClassFactory
    {
        /// <summary>
        /// Creates a Class Factory for the specified CoClass.
        /// </summary>
        /// <typeparam name="T">The type of the CoClass.</typeparam>
        /// <param name="applicationName">The name of the CoClass.</param>
        /// <returns>An <see cref="IClassFactory"/> used to create Class Factories.</returns>
        public static IClassFactory Create<T>(string applicationName) where T : new()
        {
            // T must have a public parameterless constructor, as required by CreateInstance.
            return new ClassFactory<T>(applicationName);
        }
    }
    #endregion
}
