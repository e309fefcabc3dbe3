/*
 * Converts REAL to a 32-bit signed DINT by rounding half away from zero and truncating.
 */
using System;

namespace JalsaRix {
    [System.Iec61131Lib.FUNCTION("DINT", IsInline=true)]
    public static class REAL_TO_DINT
    {
        public static int __Process([System.Iec61131Lib.VAR_INPUT("REAL")][System.Iec61131Lib.NameVisibleAttribute(false)]float IN)
        {
            Int32 OUT = 0;

            bool ENO = true;
            {
                // Zero takes the minus branch, giving -0.5, which truncates to 0. Likewise -2.5
                // gives -3.0 and then -3.
                OUT = (int)(IN > 0 ? IN + 0.5f : IN - 0.5f);        
            }
            return OUT;
        }

        public static bool __Process_ENO(out Int32 OUT, [System.Iec61131Lib.NameVisibleAttribute(false)] [System.Iec61131Lib.VAR_INPUT("REAL")]float IN)
        {
            OUT = 0;

            bool ENO = true;
            {
                OUT = (int)(IN > 0 ? IN + 0.5f : IN - 0.5f);        
                // ENO accepts only inputs strictly between -2097152 and 2097152. OUT is computed
                // regardless.
                ENO = IN > -2097152f && IN < 2097152f;
            }
            return ENO;
        }
    }
}
