/*
 * Converts REAL to BYTE, rounding half away from zero before the truncating cast.
 */
namespace JalsaRix {
    [System.Iec61131Lib.FUNCTION("BYTE", IsInline=true)]
    public static class REAL_TO_BYTE
    {
        public static byte __Process([System.Iec61131Lib.VAR_INPUT("REAL")] [System.Iec61131Lib.NameVisibleAttribute(false)]float IN)
        {
            byte OUT = 0;

            bool ENO = true;
            {
                // Adding ±0.5 then truncating rounds, so 2.5 gives 3.0 and then 3, and 2.4 gives
                // 2.9 and then 2.
                OUT = (byte)(IN > 0 ? IN + 0.5f : IN - 0.5f);        
            }
            return OUT;
        }

        public static bool __Process_ENO(out byte OUT, [System.Iec61131Lib.NameVisibleAttribute(false)] [System.Iec61131Lib.VAR_INPUT("REAL")]float IN)
        {
            OUT = 0;

            bool ENO = true;
            {
                OUT = (byte)(IN > 0 ? IN + 0.5f : IN - 0.5f);
                // ENO is true only for inputs in 0..255 inclusive. OUT is still assigned outside
                // that range.
                ENO = IN <= 255f && IN >= 0f;
            }
            return ENO;
        }
    }
}
