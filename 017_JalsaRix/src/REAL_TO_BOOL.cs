/*
 * Converts REAL to BOOL by testing against zero. Any value unequal to 0 gives true, so NaN gives
 * true and -0.0 gives false. The ENO variant always reports true.
 */
namespace JalsaRix {
    [System.Iec61131Lib.FUNCTION("BOOL", IsInline=true)]
    public static class REAL_TO_BOOL
    {
        public static bool __Process([System.Iec61131Lib.NameVisibleAttribute(false)] [System.Iec61131Lib.VAR_INPUT("REAL")]float IN)
        {
            bool OUT = false;
            bool ENO = true;
            {
                OUT = IN != 0 ? true : false;        
            }
            return OUT;
        }

        public static bool __Process_ENO(out bool OUT, [System.Iec61131Lib.VAR_INPUT("REAL")] [System.Iec61131Lib.NameVisibleAttribute(false)]float IN)
        {
            OUT = false;
            bool ENO = true;
            {
                OUT = IN != 0 ? true : false;        
            }
            return ENO;
        }
    }
}
