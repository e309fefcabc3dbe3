using System.Iec61131Lib;

namespace JalsaRix
{
    [FUNCTION("USINT", IsInline = true)] 
    public static class WORD_TO_USINT
    {
        public static byte __Process([VAR_INPUT("WORD"), NameVisible(false)] ushort IN)
	    {
#if DEBUG
            return checked((byte)(IN));
#else
            return ((byte)(IN));
#endif
        }
        
        public static bool __Process_ENO(out byte OUT, [VAR_INPUT("WORD"),NameVisible(false)] ushort IN)
	    {
            OUT = (byte)IN;
            return (IN <= 255);
	    }
    }
}
