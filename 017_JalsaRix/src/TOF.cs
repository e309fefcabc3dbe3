using System;
using System.Iec61131Lib;
using Iec61131Lib = System.Iec61131Lib;

namespace JalsaRix
{
    [Iec61131Lib.FUNCTION_BLOCK()]
    public class TOF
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
        /// Q goes true as soon as IN changes. After a falling edge, Q stays true until PT
        /// milliseconds of TickCount have passed.
        /// </summary>
        public void __Process()
        {
            // has the input switched?
            if (IN != bLastIn)
            {
                // changed
                bLastIn = IN;

                // Only the falling edge restarts timing. A rising edge just keeps Q true and
                // resets ET.
                if (IN == false)
                {
                    // there is a falling edge so start timer
                    uStartTime = (UInt32)Environment.TickCount;
                }

                // in any case Q is marked true
                Q = true;

                // set 0 for elapsed time
                ET = 0;
            }
            else
            {
                // IN has not changed
                if (IN == false)
                {
                    // falling edge was detected
                    if (Q != false)
                    {
                        // Q was true
                        // so calculate time
                        uCurrentTime = (UInt32)Environment.TickCount;
                        // Unsigned subtraction survives TickCount wrap-around: start 0xFFFFFFF0
                        // and now 0x10 give 0x20, which is 32 ms.
                        uElapsedTime = uCurrentTime - uStartTime;

                        // elapsed timer > preset?
                        if (uElapsedTime >= PT)
                        {
                            // it is so mark off
                            Q = false;

                            // set elapsed time to preset
                            ET = PT;
                        }
                        else
                        {
                            ET = uElapsedTime;
                        }
                    }
                }
            }
        }
    }
}
