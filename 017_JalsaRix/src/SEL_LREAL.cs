/*
 * Selects between two LREAL values: G TRUE returns IN1 and G FALSE returns IN0. The Obsolete
 * attribute makes the compiler warn at each use and points to the generic SEL.
 */
using System;
using System.Iec61131Lib;

namespace JalsaRix
{
    [FUNCTION("LREAL"), Obsolete("Please use SEL instead.")]
	public class SEL_LREAL
	{

        public static double __Process([VAR_INPUT("BOOL")] bool G,
                                     [VAR_INPUT("LREAL")] double IN0,
                                     [VAR_INPUT("LREAL")] double IN1)
        {
            double OUT;

            if (G)
            {
                OUT = IN1;
            }
            else
            {
                OUT = IN0;
            }

            return OUT;
        }
    }
}
