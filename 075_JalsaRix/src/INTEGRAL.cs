/*
 * While ENABLE is true, adds XIN times the cycle time to XOUT on each call that has RUN true. R1
 * resets XOUT to X0 and drops Q. With ENABLE false, XOUT and Q hold their last values.
 */
using System.Iec61131Lib;

namespace JalsaRix
{
    [FUNCTION_BLOCK]
    public class INTEGRAL
    {
        [VAR_INPUT("BOOL")]
        public bool ENABLE;
        [VAR_INPUT("BOOL")]
        public bool RUN;
        [VAR_INPUT("BOOL")]
        public bool R1;
        [VAR_INPUT("REAL")]
        public float XIN;
        [VAR_INPUT("REAL")]
        public float X0;
        [VAR_INPUT("TIME")]
        public uint CYCLE;
        [VAR_OUTPUT("BOOL")]
        public bool Q;
        [VAR_OUTPUT("REAL")]
        public float XOUT;

        public INTEGRAL()
        {
        }

        public void __Init()
        {
        }

        public void __Process()
		{
			if (ENABLE == true) 
			{
				Q = !R1;
				if (R1 == true) 
				{
					XOUT = X0;
				}
				else 
				{
					if (RUN == true) 
					{
						// CYCLE is divided by 1000 before scaling XIN: XIN 2.0 with CYCLE 500 adds
						// 2.0 × 0.5 = 1.0 per call.
						XOUT = XOUT + (XIN * (CYCLE / 1000.0F));
					}
				}
			}
        }
    }
}
