/*
 * Converts REAL to a 64-bit signed LINT, rounding half away from zero before truncation.
 */
using System;

namespace JalsaRix {
    [System.Iec61131Lib.FUNCTION("LINT", IsInline=true)]
    public static class REAL_TO_LINT
    {
        public static long __Process([System.Iec61131Lib.VAR_INPUT("REAL")] [System.Iec61131Lib.NameVisibleAttribute(false)]float IN)
        {
            Int64 OUT = 0;

            bool ENO = true;
            {
                // For example, 100.5 gives 101.0 and then 101, and -100.5 gives -101.0 and then
                // -101.
                OUT = (Int64)(IN > 0 ? IN + 0.5f : IN - 0.5f);        
            }
            return OUT;
        }

        public static bool __Process_ENO(out Int64 OUT, [System.Iec61131Lib.NameVisibleAttribute(false)] [System.Iec61131Lib.VAR_INPUT("REAL")]float IN)
        {
            OUT = 0;

            bool ENO = true;
            {
                OUT = (Int64)(IN > 0 ? IN + 0.5f : IN - 0.5f);
                // ENO uses the same open interval as the DINT conversion, -2097152 to 2097152
                // exclusive, not the full Int64 range.
                ENO = IN > -2097152f && IN < 2097152f;
            }
            return ENO;
        }
    }
}
