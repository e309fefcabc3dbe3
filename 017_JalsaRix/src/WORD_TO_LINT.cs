using System.Iec61131Lib;

namespace JalsaRix
{
    [FUNCTION("LINT", IsInline = true)] 
    public static class WORD_TO_LINT
    {
        public static long __Process([VAR_INPUT("WORD"), NameVisible(false)] ushort IN)
        {
#if DEBUG
            return checked(IN);
#else
            return ((long)(IN));
#endif
        }

        public static bool __Process_ENO(out long OUT, [VAR_INPUT("WORD"), NameVisible(false)] ushort IN)
        {
            OUT =IN;
            return true;
        }
    }
}
