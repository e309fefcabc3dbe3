namespace SYRITIALib {
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// Interface type 'SYRITIALib.ISyritiaCompileExtension'
    [ComImport()]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("03000000-0108-2706-1094-0080C7AC3298")]
    [TypeIdentifier()]
    public interface ISyritiaCompileExtension
    { 

        /// Method 'OnCompile'
        ///
        /// Param 'CompileType' of type 'SYRITIALib.SyritiaCompileType'
        /// Param 'Errors' of type 'VARIANT_BOOL (By Ref)'
        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnCompile([In, MarshalAs(UnmanagedType.IDispatch)] object Object, [In] SyritiaCompileType CompileType, [In, Out] ref bool Errors);
    }
}
