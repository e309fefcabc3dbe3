using System.Iec61131Lib;

namespace JalsaRix
{
    [FUNCTION("INT", IsInline = true)] 
    public static class WORD_TO_INT
    {
        public static short __Process([VAR_INPUT("WORD"), NameVisible(false)] ushort IN)
        {
#if DEBUG
            return checked((short)(IN));
#else
            return ((short)(IN));
#endif
        }

        public static bool __Process_ENO(out short OUT, [VAR_INPUT("WORD"), NameVisible(false)] ushort IN)
        {
            OUT = (short)IN;
            return (IN <= 32767);
        }
    }
}
