/*
 * Pulse timer whose Q, ET and elapsed time sit in a retained block that rctor allocates and each
 * __Process call dereferences. A rising edge while Q is FALSE starts a pulse of length PT. While Q
 * is TRUE, every call updates ET through GetElapsedTime until the pulse ends, whatever IN does.
 * Once Q is FALSE, ET returns to 0 on the next call.
 */
using System;
using Eclr;
using System.Iec61131Lib;
using Environment = System.Environment;

namespace JalsaRix
{
	[FUNCTION_BLOCK]
	public class TP_R
	{
		[VAR_INPUT("BOOL")]
        public bool IN;

        [VAR_INPUT("TIME")]
        public uint PT;
        /// <summary>
        /// Previous IN, used for edge detection; it is kept in the object, not in the Retain block.
        /// </summary>
        private bool bLastIn;
        private uint uStartTime;
        private uint uCurrentTime;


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

        /// <summary>
        /// Called from each branch that runs while Q is TRUE. ET follows the ticks elapsed since
        /// uStartTime, and when they reach PT the pulse ends with Q FALSE and ET held at PT.
        /// </summary>
        unsafe private void GetElapsedTime()
        {
            //Calculate every run
            uCurrentTime = (uint)Environment.TickCount;
            __R->uElapsedTime = uCurrentTime - uStartTime;

            // Example: PT 500 with the pulse started at tick 1000. At 1300 ET is 300; at 1500 Q
            // goes FALSE and ET is 500.
            if (__R->uElapsedTime < PT)
            {
                __R->ET = __R->uElapsedTime;
            }
            else
            {
                __R->Q = false;
                __R->ET = PT;
            }
        }
        
        unsafe public void __Process()
        {
            bool retVal = bFirstStart;
            
			if (!retVal)
            {
                //Calculate only on first run
                uStartTime = (uint)Environment.TickCount;
                // Moves the start back by the stored elapsed time so a retained pulse continues
                // after a restart.
                uStartTime -= __R->uElapsedTime;
                bFirstStart = true;
            }

            retVal = IN == bLastIn;
            if (!retVal)		//Has change
            {
                bLastIn = IN;
				retVal = !IN;	
                if (!retVal)	//Rising edge?
                {
                    retVal = !__R->Q;
                    // A new rising edge during a pulse does not restart it; the running pulse just
                    // keeps counting.
                    if (!retVal)
                    {	//Pulse already running
                        GetElapsedTime();
                    }
                    else
                    {	//Start elapse time
                        uStartTime = (uint)Environment.TickCount;
                        __R->Q = true;
                        __R->ET = 0;
                    }
                }
                else			//Falling edge
                {
                    retVal = !__R->Q;
                    if (!retVal)
                    {	//Pulse still running
                        GetElapsedTime();
                    }
                    else
                    {	//No elapse time, just start value
                        __R->ET = 0;
                    }
                }
            }
            else			   //No change
            {
                retVal = !__R->Q;
                if (!retVal)    //Pulse still running
                {	
                    GetElapsedTime();
                }
                else
                {   //No elapse time, just start value
                    // With no pulse running ET is reset, so the final value PT shows for only one
                    // call.
                    __R->ET= 0;
                }
            }
        }
    }
}
