/*
 * Converts REAL to an 8-bit signed SINT by rounding half away from zero, then narrowing.
 */
namespace JalsaRix {
    [System.Iec61131Lib.FUNCTION("SINT", IsInline=true)]
    public static class REAL_TO_SINT
    {
        public static sbyte __Process([System.Iec61131Lib.NameVisibleAttribute(false)] [System.Iec61131Lib.VAR_INPUT("REAL")]float IN)
        {
            sbyte OUT = 0;

            bool ENO = true;
            {
                 // For example, 3.5 gives 4.0 and then 4, and -3.5 gives -4.0 and then -4.
                 OUT = (sbyte)(IN > 0 ? IN + 0.5f : IN - 0.5f);        
            }
            return OUT;
        }

        public static bool __Process_ENO(out sbyte OUT, [System.Iec61131Lib.VAR_INPUT("REAL")] [System.Iec61131Lib.NameVisibleAttribute(false)]float IN)
        {
            OUT = 0;

            bool ENO = true;
            {
                OUT = (sbyte)(IN > 0 ? IN + 0.5f : IN - 0.5f) ;   
                // ENO is true only for inputs in -128..127 inclusive. OUT is assigned whatever the
                // result.
                ENO = IN <= 127f && IN >= -128f;     
            }
            return ENO;
        }
    }
}
