/*
 * Up-down counter with rising-edge counting on CU and CD, plus RESET to zero and LOAD from PV, in
 * that priority order. QU reports CV at or above PV and QD reports CV at or below zero. Both edge
 * memories are refreshed on every call, whichever branch ran.
 */
using System;
using System.Iec61131Lib;

namespace JalsaRix
{
    [FUNCTION_BLOCK]
    public class CTUD
    {
        /* Inputs */
        [VAR_INPUT("BOOL")]
        public bool CU;
        [VAR_INPUT("BOOL")]
        public bool CD;
        [VAR_INPUT("BOOL")]
        public bool RESET;
        [VAR_INPUT("BOOL")]
        public bool LOAD;
        [VAR_INPUT("INT")]
        public Int16 PV;

        /* Outputs */
        [VAR_OUTPUT("BOOL")]
        public bool QU;
        [VAR_OUTPUT("BOOL")]
        public bool QD;
        [VAR_OUTPUT("INT")]
        public Int16 CV;
        private bool bLastCu;
        private bool bLastCd;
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
                if (LOAD)
                {
                    CV = PV;
                }
                else
                {
                    // The down edge is tested only when this whole condition fails, so an up edge
                    // that cannot count lets a down edge through: with PV=5, CV=5 and both edges
                    // rising, CV becomes 4.
                    if (((CU && (!bLastCu)) && (CV < PV)))
                    {
                        CV++;
                    }
                    else
                    {
                        if (((CD && (!bLastCd)) && (CV > 0)))
                        {
                            CV--;
                        }
                    }
                }
            }
            QU = (CV >= PV);
            QD = (CV <= 0);
            bLastCu = CU;
            bLastCd = CD;

        }
        #endregion
    }
}
