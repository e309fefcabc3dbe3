using System.Iec61131Lib;

namespace JalsaRix
{
    [FUNCTION("SINT", IsInline = true)]
    public static class WORD_TO_SINT
    {
        public static sbyte __Process([VAR_INPUT("WORD"), NameVisible(false)] ushort IN)
        {
#if DEBUG
            return checked((sbyte)(IN));
#else
            return ((sbyte)(IN));
#endif
        }

        public static bool __Process_ENO(out sbyte OUT, [VAR_INPUT("WORD"), NameVisible(false)] ushort IN)
        {
            OUT = (sbyte)IN;
            return (IN <= 127);
        }
    }
}
