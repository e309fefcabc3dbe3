using System;
using System.Iec61131Lib;
using Iec61131Lib = System.Iec61131Lib;

namespace JalsaRix
{
    [Iec61131Lib.FUNCTION_BLOCK()]
    public class TP
    {
        [Iec61131Lib.VAR_INPUT("BOOL")]
        public bool IN;
        [Iec61131Lib.VAR_INPUT("TIME")]
        public uint PT;
        [Iec61131Lib.VAR_OUTPUT("BOOL")]
        public bool Q;
        [Iec61131Lib.VAR_OUTPUT("TIME")]
        public uint ET;
        private bool bLastIn;
        private uint uStartTime;
        private uint uCurrentTime;
        private uint uElapsedTime;

        public void __Init()
        {
            //do noting
        }

        /// <summary>
        /// Updates ET while the pulse runs and ends the pulse (Q false, ET = PT) once PT is
        /// reached. The subtraction is unsigned, so TickCount wrap is harmless.
        /// </summary>
        private void GetElapsedTime()
        {
            uCurrentTime = (UInt32)Environment.TickCount;
            uElapsedTime = uCurrentTime - uStartTime;

            if (uElapsedTime < PT)
            {
                ET = uElapsedTime;
            }
            else
            {
                Q = false;
                ET = PT;
            }
        }

        /**
         * Always call the pulse function in each PLC cycle.
         */
        public void __Process()
        {
            // has the input switched?
            if (IN != bLastIn)
            {
                // changed
                bLastIn = IN;

                // A rising edge while Q is already high does not restart the pulse; it only
                // updates the elapsed time.
                if (IN == true)
                {
                    // there is a rising edge
                    // if Q is already high
                    if (Q == true)
                    {
                        // pulse is running so get elapsed
                        GetElapsedTime();
                    }
                    else
                    {
                        // no pulse is running so start
                        uStartTime = (uint)Environment.TickCount;

                        // we have just started so mark
                        Q = true;
                        // This call only sets the start time, so the first elapsed check happens
                        // on the next cycle.
                        ET = 0;
                    }
                }
                else
                {
                    // there is a falling edge

                    // if Q is already high
                    if (Q == true)
                    {
                        // pulse is running so get elapsed
                        GetElapsedTime();
                    }
                    else
                    {
                        // pulse is not running so do noting
                        ET = 0;
                    }
                }
            }
            else
            {
                // IN has not changed
                // if Q is already high
                if (Q == true)
                {
                    // pulse is running so get elapsed
                    GetElapsedTime();
                }
                else
                {
                    // pulse is not running so do noting
                    ET = 0;
                }
            }
        }
    }
}
