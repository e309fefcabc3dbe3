using System.Iec61131Lib;

namespace JalsaRix
{
    [FUNCTION("UINT", IsInline = true)] 
    public static class USINT_TO_UINT
    {
        public static ushort __Process([VAR_INPUT("USINT"), NameVisible(false)] byte IN)
        {
#if DEBUG
            return checked(IN);
#else
            return ((ushort)(IN));
#endif
        }

        public static bool __Process_ENO(out ushort OUT, [VAR_INPUT("USINT"), NameVisible(false)] byte IN)
        {
            OUT = IN;
            return true;
        }
    }
}
