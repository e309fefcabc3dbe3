/*
 * Declares COM interop types that mirror the host's add-in type library: the connect and
 * disconnect modes, the add-in callback interface with its dispatch IDs, and application property
 * codes. The host calls the interface's methods on an add-in object and passes the enum values as
 * plain integers.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace SYRITIALib
{
    /// <summary>
    /// Interop type. The host matches it by Guid, so it must match
    /// the host's type library.
    /// </summary>
    [Guid("289E9AF1-4973-11D1-AE81-00A0C90F26F4")]
    public enum SyritiaConnectMode
    {
        /// <summary>
        /// Each member's value must equal the host's numeric code, because only the integer crosses
        /// the COM boundary, so renumbering changes its meaning.
        /// </summary>
        syritiaCmAfterStartup = 0,
        syritiaCmStartup = 1,
        syritiaCmExternal = 2,
        syritiaCmCommandLine = 3
    }

    [Guid("289E9AF2-4973-11D1-AE81-00A0C90F26F4")]
    public enum SyritiaDisconnectMode
    {
        syritiaDmHostShutdown = 0,
        syritiaDmUserClosed = 1
    }
    [Guid("B65AD801-ABAF-11D0-BB8B-00A0C90F2744")]
    [ComImport]
    public interface ISyritiaAddIn
    {
        /// <summary>
        /// Callers that use late binding invoke each callback by this dispatch ID, so every
        /// method's ID must stay fixed.
        /// </summary>
        [DispId(1)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnConnection([In][MarshalAs(UnmanagedType.IDispatch)] object Application, [In] SyritiaConnectMode ConnectMode, [In][MarshalAs(UnmanagedType.IDispatch)] object AddInInst, [In] ref Array Custom);

        [DispId(2)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnDisconnection([In] SyritiaDisconnectMode RemoveMode, [In] ref Array Custom);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        void OnAddInsUpdate([In] ref Array Custom);

        [DispId(4)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnStartupComplete([In] ref Array Custom);

        [DispId(5)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnBeginShutdown([In] ref Array Custom);
    }
    public enum SyritiaApplicationProperty
    {
        /// <summary>
        /// Passed to Properties.Item to choose which host setting to read; the add-in reads 1 for
        /// the locale ID and 11 for the express flag.
        /// </summary>
        syritiaApCurrentLocale = 1,
        syritiaApOnlineOn = 2,
        syritiaApCompilerRunning = 3,
        syritiaApFirstInstance = 4,
        syritiaApMonitorMode = 5,
        syritiaApStartModeAutomation = 6,
        syritiaApTheme = 7,
        syritiaApUseDinIdentifiers = 8,
        syritiaApNotOnPlcActive = 9,
        syritiaApRedundancyAvailable = 10,
        syritiaApIsMultiprogExpress = 11
    }
}
