/*
 * Truncates a REAL toward zero to get a DINT, so 2.7 gives 2 and -2.7 gives -2. The class is
 * marked obsolete in favour of TRUNC.
 */
using System;

namespace JalsaRix
{
    [System.Iec61131Lib.FUNCTION("DINT", IsInline = true)]
    [Obsolete("Please use TRUNC instead.")]
    public static class TRUNC_DINT
    {
        public static int __Process([System.Iec61131Lib.NameVisible(false)] [System.Iec61131Lib.VAR_INPUT("REAL")] float realIn)
        {
            return (int)realIn;
        }

        public static unsafe bool __Process_ENO(out int TRUNC, [System.Iec61131Lib.NameVisible(false)] [System.Iec61131Lib.VAR_INPUT("REAL")] float realIn)
        {
            TRUNC = (int)realIn;
            uint in1 = *((uint*)&realIn);
            // ENO rejects ±infinity, the NaN pattern 0xffc00000, and values at or above 2^31. The
            // int literal -2147483647 converts to float as -2147483648f, so -2147483648f itself
            // passes.
            return ((in1 & 0x7fffffff) != 0x7f800000 && in1 != 0xffc00000 && 
                    realIn < 2147483648f && realIn >= -2147483647);
        }
    }
}
