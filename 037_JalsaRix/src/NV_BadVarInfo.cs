/*
 * Declares a native IEC 61131 function block with a BOOL Execute input and four outputs: Done,
 * BadVar, Error and a UINT ErrorID.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

using System.Iec61131Lib;

namespace JalsaRix {
/// <summary>
/// With Pack = 1 and sequential layout, the fields sit back to back in declaration order, so
/// reordering them shifts every later offset.
/// </summary>
[Eclr.Native]
[StructLayout(LayoutKind.Sequential, Pack = 1)]
[FUNCTION_BLOCK]
public class NV_BadVarInfo {
    [VAR_INPUT("BOOL"   )] public bool Execute;                   // %I*   ; 
    [VAR_OUTPUT("BOOL"  )] public bool Done;                      // %X*   ; 
    [VAR_OUTPUT("BOOL"  )] public bool BadVar;                    // %X*   ; 
    [VAR_OUTPUT("BOOL"  )] public bool Error;                     // %X*   ; 
    [VAR_OUTPUT("UINT"  )] public ushort ErrorID;                 // %IW*   ; 

    public NV_BadVarInfo() {
    }

    public void __Init() {        
    }

    public void __Process() {
    }
}

}
