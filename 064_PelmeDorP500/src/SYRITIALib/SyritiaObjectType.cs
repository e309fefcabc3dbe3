using System.Runtime.InteropServices;

namespace SYRITIALib {
    [TypeIdentifier("05500000-0108-2706-1000-0080c7ac3298", "SYRITIALib.SyritiaObjectType")]
    public enum SyritiaObjectType {
        /// <summary>
        /// Values are explicit and out of order and must match the COM library. syritiaOtLibraries
        /// takes 2, the value after syritiaOtProject; inserting a member before it would shift that
        /// value.
        /// </summary>
        syritiaOtApplication = 0xFD,
        syritiaOtProject = 1,
        syritiaOtLibraries,
        syritiaOtLibrary = 0x1F,
        syritiaOtPous = 5,
        syritiaOtFunction = 0x18,
        syritiaOtFunctionBlock = 6,
        syritiaOtProgram = 7,
        syritiaOtHardware = 0x1A,
        syritiaOtConfiguration = 13,
        syritiaOtResource = 14,
        syritiaOtTask = 20,
        syritiaOtProgramInstance = 19,
        syritiaOtFbInstance = 44,
        syritiaOtVariable = 0xFE,
        syritiaOtVariables = 0xFC,
        syritiaOtDataTypes = 41
    }
}
