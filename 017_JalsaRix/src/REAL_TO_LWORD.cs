namespace JalsaRix {
    /// <summary>
    /// Converts REAL to LWORD, rounding half away from zero before the unsigned cast.
    /// </summary>
    [System.Iec61131Lib.FUNCTION("LWORD", IsInline=true)]
    public static class REAL_TO_LWORD
    {
        public static ulong __Process([System.Iec61131Lib.VAR_INPUT("REAL")] [System.Iec61131Lib.NameVisibleAttribute(false)]float IN)
        {
            ulong OUT = 0;

            bool ENO = true;
            {
                OUT = (ulong)(IN > 0 ? IN + 0.5f : IN - 0.5f);        
            }
            return OUT;
        }

        public static bool __Process_ENO(out ulong OUT, [System.Iec61131Lib.NameVisibleAttribute(false)] [System.Iec61131Lib.VAR_INPUT("REAL")]float IN)
        {
            OUT = 0;

            bool ENO = true;
            {
                OUT = (ulong)(IN > 0 ? IN + 0.5f : IN - 0.5f);    
                // ENO accepts inputs from 0 up to, but not including, 2097152. Negative inputs
                // clear ENO, as the result type is unsigned.
                ENO = IN >= 0f && IN < 2097152f;
            }
            return ENO;
        }
    }
}
