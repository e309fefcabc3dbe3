using System;
using System.Iec61131Lib;
using Iec61131Lib = System.Iec61131Lib;

namespace JalsaRix
{
    [Iec61131Lib.FUNCTION_BLOCK()]
    public class TON
    {
        [Iec61131Lib.VAR_INPUT("BOOL")]
        public bool        IN;
        [Iec61131Lib.VAR_INPUT("TIME")]
        public uint        PT;
        [Iec61131Lib.VAR_OUTPUT("BOOL")]
        public bool        Q;
        [Iec61131Lib.VAR_OUTPUT("TIME")]
        public uint        ET;
        private bool        bLastIn;
        private uint        uStartTime;
        private uint        uCurrentTime;
        private uint        uElapsedTime;

        public void __Init()
        {
            //do noting
        }

        /// <summary>
        /// Q rises only after IN has stayed true for at least PT milliseconds. Any edge clears Q
        /// and ET.
        /// </summary>
        public void __Process()
        {
            // has the input switched?
            if (IN != bLastIn)
            {
                // changed let us save it
                bLastIn = IN;

                // for rising edge
                if (IN == true)
                {
                    // there is a rising edge so start timer
                    uStartTime = (uint)Environment.TickCount;
                }
                else
                {
                    // The start time is cleared on a falling edge; timing only resumes after the
                    // next rising edge sets it again.
                    uStartTime = 0;
                }

                // in any case this bit should be cleared
                Q = false;
                ET = 0;
            }
            else
            {
                // IN has not have changed
                if (IN == true)
                {

                    // check if it was already set
                    if (Q == false)
                    {
                        // calculate timer
                        uCurrentTime = (uint)Environment.TickCount;
                        // Wrap-safe unsigned difference: start 0xFFFFFF00 and now 0x100 give
                        // 0x200, which is 512 ms.
                        uElapsedTime = uCurrentTime - uStartTime;

                        // elapsed timer > preset?
                        if (uElapsedTime >= PT)
                        {
                            // it is so mark on
                            Q = true;

                            // set elapsed time to preset
                            ET = PT;

                        }
                        else
                        {
                            // store value
                            ET = uElapsedTime;
                        }
                    }
                }
            }
        }
    }
}
