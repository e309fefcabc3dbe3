/*
 * Down-counter: each rising edge of CD lowers CV by one while CV is above zero, and LOAD copies PV
 * into CV instead of counting. Q is true whenever CV is zero or below.
 */
using System;
using System.Iec61131Lib;

namespace JalsaRix
{
    [FUNCTION_BLOCK]
    public class CTD
    {
        /* Inputs */
        [VAR_INPUT("BOOL")]
        public bool CD;
        [VAR_INPUT("BOOL")]
        public bool LOAD;
        [VAR_INPUT("INT")]
        public Int16 PV;

        /* Outputs */
        [VAR_OUTPUT("BOOL")]
        public bool Q;
        [VAR_OUTPUT("INT")]
        public Int16 CV;

        #region Members
        private bool bLastCd;
        #endregion

        #region Functions
        public void __Init()
        {
        }
        public void __Process()
        {
            if (LOAD)
            {
                CV = PV;
            }
            else
            {
                if ((CD && !bLastCd) && (CV > 0))
                {
                    CV--;
                }
            }
            Q = (CV <= 0);
            // Stored last, and also while LOAD is set, so the next call compares against this
            // call's CD and a CD held high counts only once.
            bLastCd = CD;
        }
        #endregion
    }
}
