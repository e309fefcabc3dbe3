using System.Iec61131Lib;

namespace JalsaRix
{
    /// <summary>
    /// PID controller stepped once per call, with setpoint choice, interlock and manual override.
    /// The output is always clamped to LOW..HIGH.
    /// </summary>
    [FUNCTION_BLOCK]
    public class FPID
    {
        [VAR_INPUT("BOOL")]
        public bool REMOTE;
        [VAR_INPUT("BOOL")]
        public bool AUTO;
        [VAR_INPUT("BOOL")]
        public bool DIRECTN;
        [VAR_INPUT("BOOL")]
        public bool INTLCK;
        [VAR_INPUT("REAL")]
        public float Yman;
        [VAR_INPUT("REAL")]
        public float Tscan;
        [VAR_INPUT("REAL")]
        public float SPR;
        [VAR_INPUT("REAL")]
        public float SPL;
        [VAR_INPUT("REAL")]
        public float X;
        [VAR_INPUT("REAL")]
        public float KP;
        [VAR_INPUT("REAL")]
        public float TI;
        [VAR_INPUT("REAL")]
        public float TD;
        [VAR_INPUT("REAL")]
        public float HIGH;
        [VAR_INPUT("REAL")]
        public float LOW;
        [VAR_OUTPUT("REAL")]
        public float Yout;
        [VAR_INPUT("REAL")]
        public float INTLCKV;

        public float XD = 0F;
        public float XD1 = 0F;
        public float XD2 = 0F;
        public float D0 = 0F;   // Proportional factor in controllerformula
        public float D1 = 0F;   // Integrator factor in controllerformula
        public float D2 = 0F;   // Derivative factor in controllerformula
        public float O_Yout = 0F;   // Regulator output value

        public FPID()
        {
        }

        public void __Init()
        {
        }

        public void __Process()
		{
			// Proportional factor in controllerformula
			D0 = KP;

			// Integrator factor in controllerformula
			// Calculated from k_p, t_i och t_scan
			// t_i should never be "0", but in case it
			// happens we must not divide "by zero"
			if (TI == 0F)
			{
				// but limit to "almost zero"
				TI = 0.000001F; 
			}
			// Example: KP 2, Tscan 0.1, TI 10 gives D1 = 0.02. The zero guard writes back into the
			// TI input, so the substitute value persists.
			D1 = (KP*Tscan)/TI;

			// Derivative factor in controllerformula
			// Calculated from k_p, t_d and t_scan
			// Also "protected" from "zero"
			if (Tscan == 0F)
			{
				Tscan = 0.000001F;
			}
			// Example: KP 2, TD 0.5, Tscan 0.1 gives D2 = 10.
			D2 = (KP * TD) / Tscan;

			// "Shift" stored values
			XD2 = XD1;
			// The shift must happen before XD is overwritten, so XD1 and XD2 hold the errors of
			// the last two calls.
			XD1 = XD;

			// Calculate error
			float SP_X;
			if (REMOTE)
			{
				SP_X = SPR;
			}
			else
			{
				SP_X = SPL;
			}
			SP_X = SP_X - X;
			XD = SP_X;

			// Controller on/off condition
			if (INTLCK)
			{
				// Interlocked, force output to fix value
				O_Yout = INTLCKV;
			}
			else
			{
				// Regulator off?
				if (!AUTO)
				{
					// Manual mode, output=input
					O_Yout = Yman;
				}
				else
				{
					// Only ProportionalBit?
					if (D1 == 0F)
					{
						// No, calclate P part
						O_Yout = D0 * SP_X;

						// Need to calculate Derivativ?
						if (D2 != 0F)
						{
							// Yes, calculate D part
							SP_X = SP_X - XD1;
							// and add the outputs
							O_Yout = O_Yout + D2 * SP_X;
						}

						// Neagtive action?
						if (DIRECTN)
						{
							// Yes, so invert output
							O_Yout = -O_Yout;
						}
					}
					else
					{
						// PID

						O_Yout = D1 * SP_X;

						// Calculate P part
						SP_X = SP_X - XD1;

						// and add outputs
						O_Yout = O_Yout + D0 * SP_X;

						// Need to calculate Derivativ?
						if (D2 != 0F)
						{
							// Yes

							SP_X = SP_X - XD1;
							// The result is e - 2*e1 + e2, the second difference used for the D
							// part of the incremental form.
							SP_X = SP_X + XD2;

							// add to output
							O_Yout = O_Yout + D2 * SP_X;
						}

						// Add or subtrac output to/from last output
						if (DIRECTN)
						{
							// In this branch the calculated value is a change that is applied to
							// the previous Yout.
							O_Yout = Yout - O_Yout;
						}
						else
						{
							O_Yout = Yout + O_Yout;
						}
					}
				}
			}

			// Check outout limits
			if (O_Yout < LOW)
			{
				O_Yout = LOW;
			}
			// HIGH is tested last, so if LOW > HIGH the output ends up at HIGH.
			if (O_Yout > HIGH)
			{
				O_Yout = HIGH;
			}

			// Update real ouput
			Yout = O_Yout;

			// Update manual output
			if (!AUTO)
			{
				// While in manual mode, Yman is written back with the clamped value.
				Yman = O_Yout;
			}
        }
    }
}
