/*
 * Off-delay timer whose Q, ET and elapsed time live in a retained memory block, so a timing run
 * can continue after a restart. rctor must allocate that block before __Process runs, because the
 * first call already dereferences __R. Each call compares IN with its previous value. Any edge
 * sets Q TRUE and ET to 0, and a falling edge also restarts the clock. While IN stays FALSE and Q
 * is TRUE, the elapsed ticks are compared with PT until Q drops.
 */
using System;
using Eclr;
using System.Iec61131Lib;
using Environment = System.Environment;

namespace JalsaRix
{
    [FUNCTION_BLOCK]
    public class TOF_R
    {
        [VAR_INPUT("BOOL")]
        public bool IN;

        [VAR_INPUT("TIME")]
        public uint PT;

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

        /// <summary>
        /// Previous IN, used for edge detection; it is kept in the object, not in the Retain block.
        /// </summary>
        private bool bLastIn;
        private uint uStartTime;
        private uint uCurrentTime;

		public bool bFirstStart = false;

		unsafe public void rctor()
        {
            __R = (Retain*)Eclr.Pcos.Retain.Alloc(sizeof(Retain), 4);
		}

        unsafe public void __Process()
        {
            bool retVal= bFirstStart;
            
			if (!retVal)
            {
                //Calculate only on first run
                uStartTime = (uint)Environment.TickCount;
                // Backdating the start by the retained elapsed time resumes a run. For example,
                // with 300 stored and TickCount at 5000, the start becomes 4700.
                uStartTime -= __R->uElapsedTime;
                bFirstStart = true;
            }

            retVal = IN == bLastIn;
            if (!retVal)
            {
                bLastIn = IN;

				retVal = IN;
                if (!retVal)
                {
                    //Falling edge
                    uStartTime = (uint)Environment.TickCount;
                }

				__R->Q = true;
                __R->ET = 0;
            }
            else
            {
                retVal = IN;
                if (!retVal)		//Not IN
                {
                    retVal = !__R->Q;
                    if (!retVal) 
                    {	
                        uCurrentTime = (uint)Environment.TickCount;
                        // Unsigned subtraction keeps the difference right across a TickCount wrap.
                        // For example, a start of 4294967000 and a current tick of 200 give 496.
                        __R->uElapsedTime = uCurrentTime - uStartTime;

                        retVal = (__R->uElapsedTime >= PT);
                        if (!retVal)
                        {	
                            __R->ET = __R->uElapsedTime;
                        }
                        else
                        {	
                            // retVal is TRUE in this branch, so Q goes FALSE and ET is clamped to
                            // PT.
                            __R->Q = !retVal;
                            __R->ET = PT;
                        }
                    }
                }
		    }
        }

        public void __Init()
        {
        }
    }
}
