/*
 * Converts REAL to an unsigned 16-bit UINT by rounding half away from zero and narrowing.
 */
namespace JalsaRix {
    [System.Iec61131Lib.FUNCTION("UINT", IsInline=true)]
    public static class REAL_TO_UINT
    {
        public static ushort __Process([System.Iec61131Lib.VAR_INPUT("REAL")] [System.Iec61131Lib.NameVisibleAttribute(false)]float IN)
        {
            ushort OUT = 0;

            bool ENO = true;
            {
                // For example, 65534.5 gives 65535.0 and then 65535, and 12.4 gives 12.9 and then
                // 12.
                OUT = (ushort)(IN > 0 ? IN + 0.5f : IN - 0.5f);        
            }
            return OUT;
        }

        public static bool __Process_ENO(out ushort OUT, [System.Iec61131Lib.VAR_INPUT("REAL")] [System.Iec61131Lib.NameVisibleAttribute(false)]float IN)
        {
            OUT = 0;

            bool ENO = true;
            {
                OUT = (ushort)(IN > 0 ? IN + 0.5f : IN - 0.5f);    
                // ENO is true only within 0..65535 inclusive. OUT is written before the range is
                // checked.
                ENO = IN <= 65535f && IN >= 0f;    
            }
            return ENO;
        }
    }
}
