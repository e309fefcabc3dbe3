/*
 * Loads an add-in object from PelmeDor.AddIns.dll in the Sytavik folder under the application base
 * directory and hands it the host's five ISyritiaAddIn lifecycle calls. The constructor loads it
 * once. Each lifecycle method then calls straight through to AddIn with the same arguments, and
 * Custom is passed by reference so changes made by the loaded add-in reach the host. Load failures
 * are only written to debug output, so an instance can exist with AddIn null.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;
using SYRITIALib;

namespace PelmeDor
{
    /// <summary>
    /// COM-visible shim the host creates by ProgId. It forwards every lifecycle call to the add-in
    /// loaded from the Sytavik subfolder.
    /// </summary>
    [ComVisible(true)]
    [Guid("3AE7B3A9-09DD-4AB9-8FE3-E25A9D4E035E")]
    [ProgId("PelmeDorAddIn")]
    public class SytavikAddin: ISyritiaAddIn
    {
        /// <summary>
        /// Stays null when the file is missing, the created type does not match or loading throws.
        /// It is public and settable, so it can also be replaced after construction.
        /// </summary>
        public ISyritiaAddIn AddIn { get; set; }
        public SytavikAddin()
        {
            try
            {
                AppDomain current = AppDomain.CurrentDomain;
                // The path comes from the domain's base directory, not the working directory, so
                // it does not depend on where the host was started.
                string assemblyName = Path.Combine(current.BaseDirectory, @"Sytavik\PelmeDor.AddIns.dll");
                if (File.Exists(assemblyName))
                {
                    // "as" yields null instead of throwing when the created object does not
                    // implement ISyritiaAddIn, and that case is logged below.
                    AddIn = current.CreateInstanceFromAndUnwrap(assemblyName, "PelmeDor.AddIns.SytavikAddIn") as ISyritiaAddIn;
                    if (AddIn == null)
                    {
                        Debug.WriteLine("错误：无法获取加载项");
                    }
                }
                else
                {
                    Debug.WriteLine("错误：文件不存在:" + assemblyName);
                }
            }
            catch (Exception ex)
            {
                // Any exception from loading stops here and leaves AddIn null, so the constructor
                // does not throw to the host.
                Debug.WriteLine("错误：加载加载项时发生错误:" + ex.Message);
            }
        }

        public void OnConnection(object Application, SyritiaConnectMode ConnectMode, object AddInInst, ref Array Custom)
        {
            AddIn.OnConnection(Application, ConnectMode, AddInInst, ref Custom);
        }

        public void OnDisconnection(SyritiaDisconnectMode RemoveMode, ref Array Custom)
        {
            AddIn.OnDisconnection(RemoveMode, ref Custom);
        }

        public void OnAddInsUpdate(ref Array Custom)
        {
            AddIn.OnAddInsUpdate(ref Custom);
        }

        public void OnStartupComplete(ref Array Custom)
        {
            AddIn.OnStartupComplete(ref Custom);
        }

        public void OnBeginShutdown(ref Array Custom)
        {
            AddIn.OnBeginShutdown(ref Custom);
        }
    }
}
