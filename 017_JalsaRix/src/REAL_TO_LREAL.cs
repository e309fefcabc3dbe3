namespace JalsaRix {
    /// <summary>
    /// Widens REAL to LREAL. Every float value, including infinities and NaN, converts to double
    /// exactly.
    /// </summary>
    [System.Iec61131Lib.FUNCTION("LREAL", IsInline=true)]
    public static class REAL_TO_LREAL
    {
        public static double __Process([System.Iec61131Lib.VAR_INPUT("REAL")] [System.Iec61131Lib.NameVisibleAttribute(false)]float IN)
        {
            double OUT = 0;

            bool ENO = true;
            {
                OUT = IN;        
            }
            return OUT;
        }

        /// <summary>
        /// The _ENO overload takes a float input and widens it to double. ENO is always true.
        /// </summary>
        public static bool __Process_ENO(out double OUT, [System.Iec61131Lib.VAR_INPUT("REAL")] [System.Iec61131Lib.NameVisibleAttribute(false)]float IN)
        {
            OUT = 0;

            bool ENO = true;
            {
                OUT = IN;        
            }
            return ENO;
        }
    }
}
