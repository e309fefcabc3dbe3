/*
 * Declares the COM interop surface of a host application: enums whose raw values cross the
 * boundary, two callback interfaces implemented on this side, and _Application, which registers
 * callbacks. Each Advise method hands an implementation to the host and returns an int cookie. The
 * matching Unadvise method takes that cookie to stop the callbacks, so the cookie must be kept for
 * as long as the registration lasts. Host objects arrive as IDispatch and are reached by late
 * binding. Because these are ComImport interfaces, member order maps to the host's vtable and must
 * not be rearranged.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace SYRITIALib
{
    /// <summary>
    /// Interop enum; the member values must match the host type
    /// library exactly.
    /// </summary>
    public enum SyritiaCompileType
    {
        /// <summary>
        /// Values start at 1 and there is no zero member, so default(SyritiaCompileType) is not a
        /// named value.
        /// </summary>
        syritiaCtMake = 1,
        syritiaCtBuild = 2,
        syritiaCtPatch = 3,
        syritiaCtWorksheet = 4,
        syritiaCtDataTypes = 5,
    }

    public enum SyritiaObjectType
    {
        /// <summary>
        /// Values are neither ordered nor contiguous, and none is 0: syritiaOtApplication is 253
        /// while syritiaOtProject is 1. Range checks or loops over a numeric span therefore miss
        /// members, so use Enum.IsDefined or explicit cases.
        /// </summary>
        syritiaOtApplication = 253,
        syritiaOtProject = 1,
        syritiaOtLibraries = 2,
        syritiaOtLibrary = 31,
        syritiaOtPous = 5,
        syritiaOtFunction = 24,
        syritiaOtFunctionBlock = 6,
        syritiaOtProgram = 7,
        syritiaOtHardware = 26,
        syritiaOtConfiguration = 13,
        syritiaOtResource = 14,
        syritiaOtTask = 20,
        syritiaOtProgramInstance = 19,
        syritiaOtFbInstance = 44,
        syritiaOtVariable = 254,
        syritiaOtVariables = 252,
        syritiaOtDataTypes = 41,
    }

    public enum SyritiaOutputWindowMessageType
    {
        /// <summary>
        /// Of these enums only this one starts at 0, so default(SyritiaOutputWindowMessageType) is
        /// syritiaOwMsgDefault.
        /// </summary>
        syritiaOwMsgDefault = 0,
        syritiaOwMsgError = 1,
        syritiaOwMsgFatalError = 2,
        syritiaOwMsgFileError = 3,
        syritiaOwMsgInternalError = 4,
        syritiaOwMsgWarningLevel1 = 5,
        syritiaOwMsgWarningLevel2 = 6,
        syritiaOwMsgResultError = 7,
        syritiaOwMsgResultOk = 8,
        syritiaOwMsgInfo = 9,
    }

    public enum SyritiaVariableBlockType
    {
        /// <summary>
        /// Values run contiguously from 1 to 13, so casting any int in that range gives a named
        /// member, and 0 gives none.
        /// </summary>
        syritiaVarBlockVar = 1,
        syritiaVarBlockVarInput = 2,
        syritiaVarBlockVarOutput = 3,
        syritiaVarBlockVarInOut = 4,
        syritiaVarBlockVarExternal = 5,
        syritiaVarBlockVarGlobal = 6,
        syritiaVarBlockVarAccess = 7,
        syritiaVarBlockVarAuto = 8,
        syritiaVarBlockVarAlias = 9,
        syritiaVarBlockVarExternalPg = 10,
        syritiaVarBlockVarGlobalPg = 11,
        syritiaVarBlockVarExternalFb = 12,
        syritiaVarBlockVarGlobalFb = 13,
    }

    /// <summary>
    /// Implemented on this side and passed to AdviseCompileExtension; because it derives only from
    /// IUnknown, the host calls it through the vtable rather than through IDispatch.
    /// </summary>
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("03000000-0108-2706-1094-0080C7AC3298")]
    public interface ISyritiaCompileExtension
    {
        /// <summary>
        /// Errors is passed by reference in both directions, so a value assigned by the
        /// implementation goes back to the host after the call.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void OnCompile([In][MarshalAs(UnmanagedType.IDispatch)] object Object, [In] SyritiaCompileType CompileType, [In][Out] ref bool Errors);
    }

    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("03000000-0108-2706-1086-0080C7AC3298")]
    public interface ISyritiaProjectStructureObserver
    {
        /// <summary>
        /// Each Before callback carries a Cancel flag passed in and out, so the implementation's
        /// value returns to the host; the After callbacks have no such flag.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void BeforeInsert([In] SyritiaObjectType ObjectType, [In][MarshalAs(UnmanagedType.IDispatch)] object Object, [In][Out] ref bool Cancel);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void AfterInsert([In] SyritiaObjectType ObjectType, [In][MarshalAs(UnmanagedType.IDispatch)] object Object);

        /// <summary>
        /// BeforeChange receives both the old and the new object, while AfterChange gets only the
        /// new one and AfterDelete only the old one.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void BeforeChange([In] SyritiaObjectType ObjectType, [In][MarshalAs(UnmanagedType.IDispatch)] object OldObject, [In][MarshalAs(UnmanagedType.IDispatch)] object NewObject, [In][Out] ref bool Cancel);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void AfterChange([In] SyritiaObjectType ObjectType, [In][MarshalAs(UnmanagedType.IDispatch)] object NewObject);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void BeforeDelete([In] SyritiaObjectType ObjectType, [In][MarshalAs(UnmanagedType.IDispatch)] object Object, [In][Out] ref bool Cancel);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void AfterDelete([In] SyritiaObjectType ObjectType, [In][MarshalAs(UnmanagedType.IDispatch)] object OldObject);
    }

    /// <summary>
    /// With no InterfaceType attribute the runtime treats this interface as dual, so both the
    /// vtable order and the DispId values have to match the host.
    /// </summary>
    [Guid("03000000-0108-2706-1010-0080C7AC3298")]
    [ComImport]
    public interface _Application
    {
        /// <summary>
        /// SafeArrayOfObjectType is passed by reference as a SAFEARRAY of VARIANTs, the default COM
        /// marshalling for object[]. The returned cookie is the argument
        /// UnadviseProjectStructureObserver expects.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(3)]
        int AdviseProjectStructureObserver([In][MarshalAs(UnmanagedType.Interface)] ISyritiaProjectStructureObserver Observer, [In] ref object[] SafeArrayOfObjectType);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(4)]
        void UnadviseProjectStructureObserver([In] int Cookie);

        /// <summary>
        /// Registers one compile extension for a single SyritiaObjectType; the returned cookie goes
        /// to UnadviseCompileExtension.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(11)]
        int AdviseCompileExtension([In][MarshalAs(UnmanagedType.Interface)] ISyritiaCompileExtension Extension, [In] SyritiaObjectType ObjectType);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(12)]
        void UnadviseCompileExtension([In] int Cookie);

        [DispId(41)]
        Project ActiveProject
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [DispId(41)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        [DispId(49)]
        OutputWindows OutputWindows
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [DispId(49)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        /// <summary>
        /// Takes the array by reference, like AdviseProjectStructureObserver, plus an int Actions
        /// passed as is; the cookie pairs with UnadviseVariableGroupObserver.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(69)]
        int AdviseVariableGroupObserver([In][MarshalAs(UnmanagedType.Interface)] ISyritiaVariableGroupObserver Observer, [In] int Actions, [In] ref object[] SafeArrayOfObjectType);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(70)]
        void UnadviseVariableGroupObserver([In] int Cookie);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(80)]
        int AdviseProjectObserver2([In][MarshalAs(UnmanagedType.Interface)] ISyritiaProjectObserver2 Observer);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(81)]
        void UnadviseProjectObserver2([In] int Cookie);

        /// <summary>
        /// Same argument shape as AdviseVariableGroupObserver; its cookie pairs with
        /// UnadviseVariableObserver2.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(86)]
        int AdviseVariableObserver2([In][MarshalAs(UnmanagedType.Interface)] ISyritiaVariableObserver2 Observer, [In] int Actions, [In] ref object[] SafeArrayOfObjectType);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(87)]
        void UnadviseVariableObserver2([In] int Cookie);
    }
}
