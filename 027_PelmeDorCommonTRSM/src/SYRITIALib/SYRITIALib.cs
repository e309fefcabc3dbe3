using System;
using System.Collections;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace SYRITIALib
{

#if !SYRITIALIB_ASSEMBLY // the SYRITIALib assembly takes these two enums from 053's copy
	/// <summary>
	/// The type identifier ties this enum to the COM type library; the values must match the
	/// library's numbering, not declaration order.
	/// </summary>
	[TypeIdentifier("05500000-0108-2706-1000-0080c7ac3298", "SYRITIALib.SyritiaObjectType")]
	public enum SyritiaObjectType
	{
        /// <summary>
        /// Values are not sequential; Application, Variables and Variable sit at 253, 252 and 254,
        /// so never derive these by arithmetic.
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

	[TypeIdentifier("05500000-0108-2706-1000-0080c7ac3298", "SYRITIALib.SyritiaVariableBlockType")]
	public enum SyritiaVariableBlockType
	{
        /// <summary>
        /// Numbered 1 to 13 to match the library; reordering members would silently send wrong
        /// block kinds.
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
#endif

	public enum SyritiaIoGroupAccessType
	{
        syritiaIgatInput = 1,
        syritiaIgatOutput = 2,
    }

	public enum SyritiaIoGroupDataType
	{
        /// <summary>
        /// Each value equals the bit width of the type, for example Byte is 8 and Dword is 32.
        /// </summary>
        syritiaIgdtBool = 1,
        syritiaIgdtByte = 8,
        syritiaIgdtWord = 16,
        syritiaIgdtDword = 32,
    }

	#region Interfaces

    /// <summary>
    /// Embedded COM interface; the Guid and dispatch ids must match the library or late-bound calls
    /// reach the wrong member.
    /// </summary>
    [Guid("03000000-0108-2706-1039-0080C7AC3298")]
    [ComImport]
    [DefaultMember("Item")]
    public interface _IoGroups : IEnumerable
    {
        /// <summary>
        /// DispId 0 is the default member, so indexer-style access on the COM side maps here; Index
        /// may be a name or a number.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0)]
        [return: MarshalAs(UnmanagedType.Interface)]
        IoGroup Item([In, MarshalAs(UnmanagedType.Struct)] object Index);

        /// <summary>
        /// Omitted StartAddress and DataType default to -1, which lies outside the declared enum
        /// range and is passed through as is.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        [return: MarshalAs(UnmanagedType.Interface)]
        IoGroup Create([In, MarshalAs(UnmanagedType.BStr)] string Name, [In] SyritiaIoGroupAccessType AccessType, [In] int Length, [In, MarshalAs(UnmanagedType.BStr)] string DriverName, [In, Optional, MarshalAs(UnmanagedType.BStr)] string Owner, [In, Optional, MarshalAs(UnmanagedType.BStr)] string TaskName, [In, Optional, DefaultParameterValue(-1)] int StartAddress, [In, Optional, MarshalAs(UnmanagedType.BStr)] string Comment, [In, Optional, DefaultParameterValue((SyritiaIoGroupDataType)(-1))] SyritiaIoGroupDataType DataType, [In, Optional] int DriverParameter1, [In, Optional] int DriverParameter2, [In, Optional] int DriverParameter3, [In, Optional] int DriverParameter4);

        [DispId(2)]
        int Count { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(2)] get; }
    }

    #endregion
}
