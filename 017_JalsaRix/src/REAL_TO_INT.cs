/*
 * Converts REAL to a 16-bit signed INT by rounding half away from zero before the cast.
 */
using System;

namespace JalsaRix {
    [System.Iec61131Lib.FUNCTION("INT", IsInline=true)]
    public static class REAL_TO_INT
    {
        public static short __Process([System.Iec61131Lib.VAR_INPUT("REAL")] [System.Iec61131Lib.NameVisibleAttribute(false)]float IN)
        {
            Int16 OUT = 0;

            bool ENO = true;
            {
                // For example, 1.5 gives 2.0 and then 2, and -1.5 gives -2.0 and then -2.
                OUT = (short)(IN > 0 ? IN + 0.5f : IN - 0.5f);       
            }
            return OUT;
        }

        public static bool __Process_ENO(out Int16 OUT, [System.Iec61131Lib.NameVisibleAttribute(false)] [System.Iec61131Lib.VAR_INPUT("REAL")]float IN)
        {
            OUT = 0;

            bool ENO = true;
            {
                OUT = (short)(IN > 0 ? IN + 0.5f : IN - 0.5f);   
                // ENO is true only within -32768..32767 inclusive. OUT is written before this
                // check.
                ENO = IN <= 32767f && IN >= -32768f;    
            }
            return ENO;
        }
    }
}
