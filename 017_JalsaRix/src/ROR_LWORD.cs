/*
 * Rotates a 64-bit word right by N bits; a negative N gives 0.
 */
using System;
using System.Iec61131Lib;

namespace JalsaRix
{
    [FUNCTION("LWORD")]
    [Obsolete("Please use ROR instead.")]
    public class ROR_LWORD
    {
        [return: NameVisibleAttribute(false)]
        public static ulong __Process(
            [VAR_INPUT("LWORD")] ulong IN,
            [VAR_INPUT("INT")] Int16 N)
        {
            ulong OUT;
            if (N < 0)
            {
                OUT = 0;
            }
            else
            {
                // Bits shifted out at the bottom come back in at the top: IN=0x8000000000000001
                // with N=1 gives 0xC000000000000000.
                OUT = (IN >> N) | (IN << (64 - N));
            }
            return OUT;
        }
    };
}
