/*
 * Declares a native IEC 61131 function block with an Execute input and Done, UpdateRate, Error and
 * ErrorID outputs, packed in that order.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

using System.Iec61131Lib;

namespace JalsaRix {
[Eclr.Native]
[StructLayout(LayoutKind.Sequential, Pack = 1)]
[FUNCTION_BLOCK]
public class NV_UpdateRate {
    [VAR_INPUT("BOOL"   )] public bool Execute;                   // %I*   ; 
    [VAR_OUTPUT("BOOL"  )] public bool Done;                      // %X*   ; 
    /// <summary>
    /// UDINT maps to uint, which gives UpdateRate a 32-bit unsigned range.
    /// </summary>
    [VAR_OUTPUT("UDINT" )] public uint UpdateRate;                // %ID*   ; 
    [VAR_OUTPUT("BOOL"  )] public bool Error;                     // %X*   ; 
    [VAR_OUTPUT("UINT"  )] public ushort ErrorID;                 // %IW*   ; 

    public NV_UpdateRate() {
    }

    public void __Init() {        
    }

    public void __Process() {
    }
}

}
