/*
 * Up-counter: each rising edge of CU raises CV by one until it reaches PV, and RESET clears CV
 * instead. Q is true once CV is at or above PV.
 */
using System.Iec61131Lib;

namespace JalsaRix
{
    [FUNCTION_BLOCK]
    public class CTU
    {
        /* Inputs */
        [VAR_INPUT("BOOL")]
        public bool CU;
        [VAR_INPUT("BOOL")]
        public bool RESET;
        [VAR_INPUT("INT")]
        public short PV;

        /* Outputs */
        [VAR_OUTPUT("BOOL")]
        public bool Q;
        [VAR_OUTPUT("INT")]
        public short CV;

        #region Members
        private bool bLastCu;
        #endregion

        #region Functions
        public void __Init()
        {
        }
        public void __Process()
        {
            if (RESET)
            {
                CV = 0;
            }
            else
            {
                if ((CU && (!bLastCu)) && (CV < PV))
                {
                    CV++;
                }
            }
            Q = (CV >= PV);
            // Updated after the edge test, and also during RESET, so a CU held high counts only
            // once.
            bLastCu = CU;
        }
        #endregion
    }
}
