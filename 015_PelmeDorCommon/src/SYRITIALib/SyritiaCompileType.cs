/*
 * Compile kinds passed to OnCompile are numbered from 1, so the default enum value 0 matches no
 * member.
 */
using System.Runtime.InteropServices;

namespace SYRITIALib
{
    [TypeIdentifier("05500000-0108-2706-1000-0080c7ac3298", "SYRITIALib.SyritiaCompileType")]
    public enum SyritiaCompileType
    {
        syritiaCtMake = 1,
        syritiaCtBuild = 2,
        syritiaCtPatch = 3,
        syritiaCtWorksheet = 4,
        syritiaCtDataTypes = 5
    }
}
