using System.Iec61131Lib;

namespace JalsaRix
{
    [FUNCTION("UDINT", IsInline = true)] 
    public static class USINT_TO_UDINT
    {
        public static uint __Process([VAR_INPUT("USINT"), NameVisible(false)] byte IN)
        {
#if DEBUG
            return checked(IN);
#else
            return ((uint)(IN));
#endif
        }

        public static bool __Process_ENO(out uint OUT, [VAR_INPUT("USINT"), NameVisible(false)] byte IN)
        {
            OUT = IN;
            return true;
        }
    }
}
