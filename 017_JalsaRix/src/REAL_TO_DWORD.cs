/*
 * Converts REAL to an unsigned 32-bit DWORD by rounding half away from zero, then casting.
 */
namespace JalsaRix {
    [System.Iec61131Lib.FUNCTION("DWORD", IsInline=true)]
    public static class REAL_TO_DWORD
    {
        public static uint __Process([System.Iec61131Lib.VAR_INPUT("REAL")] [System.Iec61131Lib.NameVisibleAttribute(false)]float IN)
        {
            uint OUT = 0;

            bool ENO = true;
            {
                // For example, 7.5 gives 8.0 and then 8, and 7.49 gives 7.99 and then 7.
                OUT = (uint)(IN > 0 ? IN + 0.5f : IN - 0.5f);        
            }
            return OUT;
        }

        public static bool __Process_ENO(out uint OUT, [System.Iec61131Lib.NameVisibleAttribute(false)] [System.Iec61131Lib.VAR_INPUT("REAL")]float IN)
        {
            OUT = 0;

            bool ENO = true;
            {
                OUT = (uint)(IN > 0 ? IN + 0.5f : IN - 0.5f);      
                // ENO is true from 0 inclusive up to 2097152 exclusive. Negative inputs clear it,
                // as the result is unsigned.
                ENO = IN >= 0f && IN < 2097152f;  
            }
            return ENO;
        }
    }
}
