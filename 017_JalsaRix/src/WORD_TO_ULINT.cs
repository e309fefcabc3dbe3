using System.Iec61131Lib;

namespace JalsaRix
{
    [FUNCTION("ULINT", IsInline = true)] 
    public static class WORD_TO_ULINT
    {
        public static ulong __Process([VAR_INPUT("WORD"), NameVisible(false)] ushort IN)
        {
#if DEBUG
            return checked(IN);
#else
            return ((ulong)(IN));
#endif
        }

        public static bool __Process_ENO(out ulong OUT, [VAR_INPUT("WORD"), NameVisible(false)] ushort IN)
        {
            OUT = IN;
            return true;
        }
    }
}
