using System;
using System.Collections;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace SYRITIALib
{
    /// <summary>
    /// The IID must match the host's interface, and DefaultMember makes Item
    /// the indexer.
    /// </summary>
    [Guid("03000000-0108-2706-1014-0080C7AC3298"), DefaultMember("Item")]
    [ComImport]
    public interface _Variables : IEnumerable
    {
        /// <summary>
        /// The DispIds must match the server's dispatch IDs. Renumbering or reordering the members
        /// breaks late-bound calls.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0)]
        [return: MarshalAs(UnmanagedType.Interface)]
        Variable Item([In] [MarshalAs(UnmanagedType.Struct)] object Index);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(1)]
        [return: MarshalAs(UnmanagedType.Interface)]
        Variable ItemById([In] int Id);
        /// <summary>
        /// Description, InitialValue and IecAddress are optional BSTRs. Retain defaults to false
        /// when it is omitted.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(2)]
        [return: MarshalAs(UnmanagedType.Interface)]
        Variable Create([In][MarshalAs(UnmanagedType.BStr)] string Name, [In][MarshalAs(UnmanagedType.BStr)] string Type, [In] SyritiaVariableBlockType BlockType, [Optional][In][MarshalAs(UnmanagedType.BStr)] string Description, [Optional][In][MarshalAs(UnmanagedType.BStr)] string InitialValue, [Optional][In][MarshalAs(UnmanagedType.BStr)] string IecAddress, [In] bool Retain = false);

        [DispId(3)]
        int Count { [MethodImpl(MethodImplOptions.InternalCall), DispId(3)] get; }
        [DispId(4)]
        VariableGroups Groups { [MethodImpl(MethodImplOptions.InternalCall), DispId(4)] [return: MarshalAs(UnmanagedType.Interface)] get; }
    }

#if !SYRITIALIB_ASSEMBLY // the SYRITIALib assembly takes this enum from 053's copy
    /// <summary>
    /// This type-equivalence identifier must match the server's type library, or the enum will not
    /// unify across assemblies.
    /// </summary>
    [TypeIdentifier("05500000-0108-2706-1000-0080c7ac3298", "SYRITIALib.SyritiaVariableBlockType")]
    public enum SyritiaVariableBlockType
    {
        /// <summary>
        /// Numbering starts at 1 and each following member increments by one, so
        /// syritiaVarBlockVarGlobal is 6. Inserting a member in the middle would shift every later
        /// value sent to COM.
        /// </summary>
        syritiaVarBlockVar=1,
        syritiaVarBlockVarInput,
        syritiaVarBlockVarOutput,
        syritiaVarBlockVarInOut,
        syritiaVarBlockVarExternal,
        syritiaVarBlockVarGlobal,
        syritiaVarBlockVarAccess,
        syritiaVarBlockVarAuto,
        syritiaVarBlockVarAlias,
        syritiaVarBlockVarExternalPg,
        syritiaVarBlockVarGlobalPg,
        syritiaVarBlockVarExternalFb,
        syritiaVarBlockVarGlobalFb
    }
#endif
}
