/*
 * On each rising edge of Execute, raises task event Event_No through Pcos.Resource.RaiseTaskEvent.
 * bLastExecute holds the previous input, so a steady TRUE raises the event only once.
 */
using System;
using System.Iec61131Lib;
using Eclr;
using Pcos = Eclr.Pcos;

namespace JalsaRix
{
    [FUNCTION_BLOCK]
    public class EVENT_TASK
    {
        [VAR_INPUT("BOOL")]
        public bool Execute;
        [VAR_INPUT("UINT")]
        public UInt16 Event_No;
        [VAR_OUTPUT("BOOL")]
        public bool Error;
        bool bLastExecute = false;
        public void __Init()
        {
        }
        public void __Process()
        {
            if (Execute != bLastExecute)
            {
                bLastExecute = Execute;
                if (Execute)
                {
                    Pcos.Resource.RaiseTaskEvent(Event_No);
                }
            }
        }
    }
}
