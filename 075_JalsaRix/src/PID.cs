using System.Iec61131Lib;

namespace JalsaRix
{
    /// <summary>
    /// PID controller with integral tracking in manual mode. Nothing changes while ENABLE is false.
    /// </summary>
    [FUNCTION_BLOCK]
    public class PID
    {
        [VAR_INPUT("BOOL")]
        public bool ENABLE;
        [VAR_INPUT("BOOL")]
        public bool AUTO;
        [VAR_INPUT("REAL")]
        public float PV;
        [VAR_INPUT("REAL")]
        public float SP;
        [VAR_INPUT("REAL")]
        public float X0;
        [VAR_INPUT("REAL")]
        public float KP;
        [VAR_INPUT("REAL")]
        public float TR;
        [VAR_INPUT("REAL")]
        public float TD;
        [VAR_INPUT("TIME")]
        public uint CYCLE;
        [VAR_OUTPUT("REAL")]
        public float XOUT;

        float ERROR = 0F; 
        float I_XOUT = 0F;	
        float D_XOUT = 0F;	
        float D_X1 = 0F;
        float D_X2 = 0F;
        float D_X3 = 0F;

        public PID()
        {
        }

        public void __Init()
        {
        }

        public void __Process()
		{ 
			// PID function block
			if (ENABLE == true)
			{
				// Calculate error
				ERROR = PV - SP;

				// Is the block doing the reg calc?
				if (AUTO == true)
				{
					// Calculate integral
					I_XOUT = I_XOUT + (ERROR * (CYCLE / 1000.0F));

					// Calculate derivative
					// Use 1 + 3 receding backward difference derivative approximation
					// covering 4 measured values ignoring time dependancy
					D_XOUT = (((3.0F * (ERROR - D_X3)) + D_X1) - D_X2) / (10.0F * (CYCLE / 1000.0F));
					D_X3 = D_X2;
					D_X2 = D_X1;
					D_X1 = ERROR; // Store error till next cycle
				}
				else
				{
					// Work track mode
					I_XOUT = TR * (X0 - ERROR);     // Create
					D_XOUT = 0F;
					D_X3 = ERROR;     // Prepare derivative values
					D_X2 = ERROR;     //  to avoid
					D_X1 = ERROR;     // Bumpy output when switching back on
				}
       
				// Value out of block
				XOUT = KP * (ERROR + (I_XOUT / TR) + (D_XOUT * TD));
			}
		}
    }
}
