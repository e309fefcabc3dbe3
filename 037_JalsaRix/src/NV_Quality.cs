/*
 * Declares a native IEC 61131 function block that takes Execute and a Name string, and reports
 * Done, BadVar, a UDINT TimeStamp, Error and ErrorID.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

using System.Iec61131Lib;

namespace JalsaRix {
[Eclr.Native]
[StructLayout(LayoutKind.Sequential, Pack = 1)]
[FUNCTION_BLOCK]
public class NV_Quality {
    [VAR_INPUT("BOOL"   )] public bool Execute;                   // %I*   ; 
    [VAR_INPUT("STRING" )] public IecString80 Name;               // %I*   ; 
    [VAR_OUTPUT("BOOL"  )] public bool Done;                      // %X*   ; 
    [VAR_OUTPUT("BOOL"  )] public bool BadVar;                    // %X*   ; 
    /// <summary>
    /// UDINT maps to a 32-bit unsigned uint, so TimeStamp ranges from 0 to 4294967295.
    /// </summary>
    [VAR_OUTPUT("UDINT" )] public uint TimeStamp;                 // %ID*   ; 
    [VAR_OUTPUT("BOOL"  )] public bool Error;                     // %X*   ; 
    [VAR_OUTPUT("UINT"  )] public ushort ErrorID;                 // %IW*   ; 

    public NV_Quality() {
    }

    public void __Init() {        
    }

    public void __Process() {
    }
}

}
