using System.Iec61131Lib;

namespace JalsaRix
{
   [FUNCTION("ULINT", IsInline = true)] 
   public static class USINT_TO_ULINT
   {       
        public static ulong __Process([VAR_INPUT("USINT"), NameVisible(false)] byte IN)
        {
#if DEBUG
            return checked(IN);
#else
            return ((ulong)(IN));
#endif
        }

        public static bool __Process_ENO(out ulong OUT, [VAR_INPUT("USINT"), NameVisible(false)] byte IN)
        {
            OUT = IN;
            return true;
        }
   }
   
}
