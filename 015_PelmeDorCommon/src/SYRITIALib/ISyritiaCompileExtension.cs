/*
 * Declares a COM interface that is imported by GUID and uses an IUnknown-based layout. OnCompile
 * receives an IDispatch object and a compile type, and it can change the Errors flag passed by
 * reference.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace SYRITIALib
{
    [ComImport]
    [Guid("03000000-0108-2706-1094-0080C7AC3298")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [TypeIdentifier]
    public interface ISyritiaCompileExtension
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnCompile([In][MarshalAs(UnmanagedType.IDispatch)] object Object, [In] SyritiaCompileType CompileType, [In][Out] ref bool Errors);
    }
}
