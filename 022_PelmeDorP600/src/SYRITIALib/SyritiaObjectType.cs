/*
 * Mirrors an object-kind enumeration from a COM type library, matched by the TypeIdentifier
 * attribute. The values are explicit, not contiguous and not in ascending order; for example,
 * Application is 253 while Project is 1. Code should therefore compare members by name rather than
 * rely on position or ordering. None of the numbers may be changed, because the numeric value is
 * what crosses the COM boundary.
 */
namespace SYRITIALib {
    using System.Runtime.InteropServices;

    /// Enumeration type 'SyritiaObjectType'
    [TypeIdentifier("05500000-0108-2706-1000-0080c7ac3298","SYRITIALib.SyritiaObjectType")]
    public enum SyritiaObjectType
    {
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
}
