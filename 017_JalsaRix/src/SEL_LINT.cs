/*
 * Selects between two LINT values: G TRUE returns IN1 and G FALSE returns IN0. The Obsolete
 * attribute makes the compiler warn at each use and points to the generic SEL.
 */
using System;
using System.Iec61131Lib;

namespace JalsaRix
{
    [FUNCTION("LINT"), Obsolete("Please use SEL instead.")]
	public class SEL_LINT
	{

        public static long __Process([VAR_INPUT("BOOL")] bool G,
                                         [VAR_INPUT("LINT")] long IN0,
                                         [VAR_INPUT("LINT")] long IN1)
        {
            long OUT;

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
