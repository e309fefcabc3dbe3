/*
 * On-delay timer that keeps Q, ET, the elapsed time and the last IN in a retained block. rctor
 * allocates that block, and every __Process call dereferences it. Any change of IN resets Q to
 * FALSE and ET to 0. While IN then stays TRUE and Q is FALSE, the ticks elapsed since the rising
 * edge are compared with PT, and Q goes TRUE once they reach it.
 */
using System;
using Eclr;
using System.Iec61131Lib;
using Environment = System.Environment;

namespace JalsaRix
{
    [FUNCTION_BLOCK]
    public class TON_R
    {
        [VAR_INPUT("BOOL")]
        public bool IN;

        [VAR_INPUT("TIME")]
        public uint PT;

        uint uStartTime;
        uint uCurrentTime;

		#region R-Vars

		[Retain]
		unsafe public Retain* __R;

        public struct Retain
        {
            [VAR_OUTPUT("BOOL")]
            public bool Q;
            [VAR_OUTPUT("TIME")]
            public uint ET;
            public uint uElapsedTime;
            /// <summary>
            /// Previous IN, retained so that edge detection carries across a restart.
            /// </summary>
            public bool bLastIn;
        };
        #endregion

        public bool bFirstStart = false;

        public void __Init()
        {
        }

        unsafe public void rctor()
        {
			__R = (Retain*)Eclr.Pcos.Retain.Alloc(sizeof(Retain), 4);
        }

        unsafe public void __Process()
        {
            bool retVal = bFirstStart;

            if (!retVal)
            {
                //Calculate only on first run
                uStartTime = (uint)Environment.TickCount;
                // Resumes a retained run by moving the start back by the stored elapsed time.
                uStartTime -= __R->uElapsedTime;
                bFirstStart = true;
            }

            retVal = IN == __R->bLastIn;
            if (!retVal)
            {
                //Has change
                __R->bLastIn = IN;

                retVal = !IN;
                if (!retVal)   //Rising edge
                {
                    uStartTime = (uint)Environment.TickCount;
                }
                else
                {
                    // The start value set on a falling edge is not read, because timing only runs
                    // while IN is TRUE.
                    uStartTime = 0;
                }

				__R->Q = false;
                __R->ET = 0;

            }
            else			    //No change
            {
                retVal = !IN;
                if (!retVal)    //IN still set
                {
                    retVal =  __R->Q;
                    if (!retVal)
                    { 
                        uCurrentTime = (uint)Environment.TickCount;
                        __R->uElapsedTime = uCurrentTime - uStartTime;

                        // Example: PT 1000 with a rising edge at tick 2000. At tick 2600 ET is
                        // 600; at 3000 Q becomes TRUE and ET stays at PT until IN changes.
                        retVal = (__R->uElapsedTime >= PT);
                        if (!retVal)
                        {
                            __R->ET = __R->uElapsedTime;
                        }
                        else
                        {	
                            __R->Q = true;
                            __R->ET = PT;
                        }
                    }
                }
            }
		}
    }
}
