/*
 * Returns the larger of two doubles. __Process_ENO writes it to OUT and returns false when either
 * input matches one of the three special bit patterns it checks.
 */
using System.Iec61131Lib;

namespace JalsaRix
{
    [FUNCTION("LREAL")]
    public class MAX_LREAL
    {
        [return: NameVisibleAttribute(false)]
        public static double __Process(
            [NameVisibleAttribute(false)]
            [VAR_INPUT("LREAL")]
                double IN1,
            [NameVisibleAttribute(false)]
            [VAR_INPUT("LREAL")]
                double IN2)
        {
            double aReturn = IN1;
            // A NaN makes this comparison false, so the result is then IN1: NaN when IN1 is NaN,
            // or IN1 itself when only IN2 is NaN.
            if (IN2 > IN1) aReturn = IN2;
            return aReturn;
        }

        unsafe public static bool __Process_ENO(
            [return: VAR_OUTPUT("LREAL")]
            out double OUT,
            [NameVisibleAttribute(false)]
            [VAR_INPUT("LREAL")]
            double IN1,
            [NameVisibleAttribute(false)]
            [VAR_INPUT("LREAL")]
            double IN2)
        {
            OUT = __Process(IN1, IN2);
            /* +INF, -INF and NaN are not valid */
            ulong nIN1 = *(ulong*)&IN1;
            ulong nIN2 = *(ulong*)&IN2;
            return nIN1 != 0x7FF0000000000000UL && nIN1 != 0xFFF0000000000000UL && nIN1 != 0xFFF8000000000000UL
                && nIN2 != 0x7FF0000000000000UL && nIN2 != 0xFFF0000000000000UL && nIN2 != 0xFFF8000000000000UL;
        }
    };
}
