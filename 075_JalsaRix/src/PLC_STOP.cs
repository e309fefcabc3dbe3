using System.Iec61131Lib;
using Eclr.Pcos;

namespace JalsaRix
{
    /// <summary>
    /// Stops the user program on a rising edge of IN.
    /// </summary>
    [FUNCTION_BLOCK]
    public class PLC_STOP
    {
        [VAR_INPUT("BOOL")]
        public bool IN;

        bool bLastIn;


        public PLC_STOP()
        {
        }

        public void __Init()
        {
        }

        public void __Process()
		{
			// look for edge on input
			if (IN != bLastIn)
			{
				// take over new val
				bLastIn = IN;

				if (IN == true)
				{
					Resource.StopProcess();	// stop user program
				}
			}
        }
    }
}
