/*
 * Declares a native IEC 61131 function block with the same packed interface as NV_ListOfBadVars:
 * Execute and ArraySize inputs, an in-out List of type ANY, and Done, NumOfElements, Error and
 * ErrorID outputs.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

using System.Iec61131Lib;

namespace JalsaRix {
[Eclr.Native]
[StructLayout(LayoutKind.Sequential, Pack = 1)]
[FUNCTION_BLOCK]
public class NV_ListOfPublishers {
    [VAR_INPUT("BOOL"   )] public bool Execute;                   // %I*   ; 
    [VAR_INPUT("UINT"   )] public ushort ArraySize;               // %I*   ; 
    [VAR_OUTPUT("BOOL"  )] public bool Done;                      // %X*   ; 
    [VAR_OUTPUT("UINT"  )] public ushort NumOfElements;           // %IW*   ; 
    [VAR_OUTPUT("BOOL"  )] public bool Error;                     // %X*   ; 
    [VAR_OUTPUT("UINT"  )] public ushort ErrorID;                 // %IW*   ; 
    /// <summary>
    /// List is VAR_IN_OUT, so it refers to the caller's variable instead of holding a copy.
    /// </summary>
    [VAR_IN_OUT("ANY"   )] public Any List;                       // %I*   ; 

    public NV_ListOfPublishers() {
    }

    public void __Init() {        
    }

    public void __Process() {
    }
}

}
