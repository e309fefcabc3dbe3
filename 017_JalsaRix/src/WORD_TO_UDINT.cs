using System.Iec61131Lib;

namespace JalsaRix
{
    [FUNCTION("UDINT", IsInline = true)] 
    public static class WORD_TO_UDINT
    {
        public static uint __Process([VAR_INPUT("WORD"), NameVisible(false)] ushort IN)
        {
#if DEBUG
            return checked(IN);
#else
            return ((uint)(IN));
#endif
        }

        public static bool __Process_ENO(out uint OUT, [VAR_INPUT("WORD"), NameVisible(false)] ushort IN)
        {
            OUT = IN;
            return true;
        }
    }
}
