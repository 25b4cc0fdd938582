using System;
using System.Reflection;
using Microsoft.Win32;

namespace OutlookPresenceGw
{
    /// <summary>
    /// Registry work for regasm's register/unregister hooks, so the class is activated as an
    /// out-of-process server (this exe) rather than in-process through mscoree.
    /// </summary>
    static class BTBCCOMHelper
    {
        private static string ClsidKeyPath(Type t)
        {
            return "CLSID\\" + t.GUID.ToString("B").ToUpper();
        }

        /// <summary>
        /// Points LocalServer32 at this program and removes the InprocServer32 entry regasm wrote.
        /// </summary>
        public static void RegasmRegisterLocalServer(Type t)
        {
            using (RegistryKey clsidKey = Registry.ClassesRoot.CreateSubKey(ClsidKeyPath(t)))
            {
                using (RegistryKey localServer = clsidKey.CreateSubKey("LocalServer32"))
                {
                    localServer.SetValue(string.Empty, Assembly.GetExecutingAssembly().Location);
                }
                clsidKey.DeleteSubKeyTree("InprocServer32", false);
            }
        }

        /// <summary>
        /// Removes LocalServer32, and the class's key too when nothing else is left in it.
        /// </summary>
        public static void RegasmUnregisterLocalServer(Type t)
        {
            string path = ClsidKeyPath(t);
            using (RegistryKey clsidKey = Registry.ClassesRoot.OpenSubKey(path, true))
            {
                if (clsidKey == null)
                    return;
                clsidKey.DeleteSubKeyTree("LocalServer32", false);
                if (clsidKey.SubKeyCount > 0 || clsidKey.ValueCount > 0)
                    return;
            }
            Registry.ClassesRoot.DeleteSubKey(path, false);
        }
    }
}
