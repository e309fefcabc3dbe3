/*
 * Selects between two LWORD values: G TRUE returns IN1 and G FALSE returns IN0. The Obsolete
 * attribute makes the compiler warn at each use and points to the generic SEL.
 */
using System;
using System.Iec61131Lib;

namespace JalsaRix
{
    [FUNCTION("LWORD"), Obsolete("Please use SEL instead.")]
	public class SEL_LWORD
	{

        public static ulong __Process([VAR_INPUT("BOOL")] bool G,
                                     [VAR_INPUT("LWORD")] ulong IN0,
                                     [VAR_INPUT("LWORD")] ulong IN1)
        {
            ulong OUT;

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
