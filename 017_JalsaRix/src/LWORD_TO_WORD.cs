/*
 * Converts a 64-bit LWORD to a 16-bit WORD by keeping only the low 16 bits; the ENO form returns
 * false above 65535, so 0x10005 gives 5 and false.
 */
using System.Iec61131Lib;

namespace JalsaRix
{
    [FUNCTION("WORD", IsInline=true)]
    public static class LWORD_TO_WORD
    {
        public static ushort __Process(
            [NameVisible(false)] 
            [VAR_INPUT("LWORD")] 
            ulong IN
            )
        {
            return (ushort)IN;
        }

        public static bool __Process_ENO(
            out ushort OUT,
            [NameVisible(false)] 
            [VAR_INPUT("LWORD")] 
            ulong IN
            )
        {
            OUT = (ushort)IN;
            return IN <= ushort.MaxValue;
        }
    }
}
