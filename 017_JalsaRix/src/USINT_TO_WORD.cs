/*
 * Widens a USINT byte to a 16-bit WORD. Every value from 0 to 255 fits, so the checked conversion
 * cannot overflow and ENO is always TRUE.
 */
using System.Iec61131Lib;

namespace JalsaRix
{
    [FUNCTION("WORD", IsInline = true)] 
    public static class USINT_TO_WORD
    {

        public static ushort __Process([VAR_INPUT("USINT"), NameVisible(false)] byte IN)
        {
            return checked(IN);
        }

        public static bool __Process_ENO(out ushort OUT, [VAR_INPUT("USINT")] [NameVisible(false)] byte IN)
        {
            OUT = IN;
            return true;
        }
    }

}
