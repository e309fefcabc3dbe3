/*
 * Declares the COM add-in contract and its two enums as embedded interop types, matched to the
 * host's type library by GUID rather than by assembly. SytavikAddin implements ISyritiaAddIn and
 * forwards its calls. The host calls its five members by DispId, passing the connect or disconnect
 * mode and a by-ref Custom array.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices.ComTypes;

namespace SYRITIALib
{
    [Guid("B65AD801-ABAF-11D0-BB8B-00A0C90F2744")]
    [ComImport]
    [TypeIdentifier]
    public interface ISyritiaAddIn
    {
        /// <summary>
        /// Members keep their order and DispIds 1 to 5. Changing either would break calls coming
        /// from the host.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        void OnConnection([In][MarshalAs(UnmanagedType.IDispatch)] object Application, [In] SyritiaConnectMode ConnectMode, [In][MarshalAs(UnmanagedType.IDispatch)] object AddInInst, [In] ref Array Custom);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        void OnDisconnection([In] SyritiaDisconnectMode RemoveMode, [In] ref Array Custom);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        void OnAddInsUpdate([In] ref Array Custom);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(4)]
        void OnStartupComplete([In] ref Array Custom);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(5)]
        void OnBeginShutdown([In] ref Array Custom);
    }

    [Guid("289E9AF1-4973-11D1-AE81-00A0C90F26F4")]
    [TypeIdentifier("05500000-0108-2706-1000-0080c7ac3298", "SYRITIALib.SyritiaConnectMode")]
    public enum SyritiaConnectMode
    {
        /// <summary>
        /// These values are the host's numeric codes and must match its type library exactly.
        /// </summary>
        syritiaCmAfterStartup = 0,
        syritiaCmStartup = 1,
        syritiaCmExternal = 2,
        syritiaCmCommandLine = 3
    }

    [Guid("289E9AF2-4973-11D1-AE81-00A0C90F26F4")]
    [TypeIdentifier("05500000-0108-2706-1000-0080c7ac3298", "SYRITIALib.SyritiaDisconnectMode")]
    public enum SyritiaDisconnectMode
    {
        /// <summary>
        /// Tells the add-in whether it is being unloaded because the host is shutting down or
        /// because the user closed it.
        /// </summary>
        syritiaDmHostShutdown = 0,
        syritiaDmUserClosed = 1
    }

}
