/*
 * Mirrors an enumeration from a COM type library, matched by the TypeIdentifier attribute. It
 * lists five compile kinds with explicit values 1 through 5. These numbers are what pass across
 * the COM boundary, so they must not be renumbered.
 */
namespace SYRITIALib {
    using System.Runtime.InteropServices;

    /// Enumeration type 'SyritiaCompileType'
    [TypeIdentifier("05500000-0108-2706-1000-0080c7ac3298","SYRITIALib.SyritiaCompileType")]
    public enum SyritiaCompileType
    {
        syritiaCtMake = 1,

        syritiaCtBuild = 2,

        syritiaCtPatch = 3,

        syritiaCtWorksheet = 4,

        syritiaCtDataTypes = 5,
    }
}
