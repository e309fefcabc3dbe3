/*
 * Declares a native IEC 61131 function block with an Execute input, Done, Error and ErrorID
 * outputs, and an in-out Parameter of IEC type ANY.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

using System.Iec61131Lib;

namespace JalsaRix {
[Eclr.Native]
[StructLayout(LayoutKind.Sequential, Pack = 1)]
[FUNCTION_BLOCK]
public class NV_ConfigParameters {
    [VAR_INPUT("BOOL"   )] public bool Execute;                   // %I*   ; 
    [VAR_OUTPUT("BOOL"  )] public bool Done;                      // %X*   ; 
    [VAR_OUTPUT("BOOL"  )] public bool Error;                     // %X*   ; 
    [VAR_OUTPUT("UINT"  )] public ushort ErrorID;                 // %IW*   ; 
    /// <summary>
    /// Because it is VAR_IN_OUT, Parameter refers to the caller's variable, and the ANY type lets
    /// it be bound to any IEC data type.
    /// </summary>
    [VAR_IN_OUT("ANY"   )] public Any Parameter;                  // %I*   ; 

    public NV_ConfigParameters() {
    }

    public void __Init() {        
    }

    public void __Process() {
    }
}

}
