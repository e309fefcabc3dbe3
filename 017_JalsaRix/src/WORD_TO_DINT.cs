using System.Iec61131Lib;

namespace JalsaRix
{
    [FUNCTION("DINT", IsInline = true)] 
    public static class WORD_TO_DINT
    {
        public static int __Process([VAR_INPUT("WORD"), NameVisible(false)] ushort IN)
        {
#if DEBUG
            return checked(IN);
#else
            return ((int)(IN));
#endif
        }

        public static bool __Process_ENO(out int OUT, [VAR_INPUT("WORD"), NameVisible(false)] ushort IN)
        {
            OUT = IN;
            return true;
        }
    }
}
