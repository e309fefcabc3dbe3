using System.Iec61131Lib;

namespace JalsaRix
{
    [FUNCTION("SINT", IsInline = true)] 
    public static class USINT_TO_SINT
    {
        public static sbyte __Process([VAR_INPUT("USINT"), NameVisible(false)] byte IN)
        {
#if DEBUG
            return checked((sbyte)(IN));
#else
            return ((sbyte)(IN));
#endif
        }

        public static bool __Process_ENO(out sbyte OUT, [VAR_INPUT("USINT"), NameVisible(false)] byte IN)
        {
            OUT = (sbyte)IN;
            return (IN <= 127);
        }
    }
}
