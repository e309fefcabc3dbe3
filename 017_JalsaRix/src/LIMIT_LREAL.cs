/*
 * Clamps a double IN into the range MN to MX the same way as the integer version. __Process_ENO
 * also returns false when any argument matches one of the three listed bit patterns, or when MN is
 * not below MX.
 */
using System.Iec61131Lib;

namespace JalsaRix
{
    [FUNCTION("LREAL")]
    public class LIMIT_LREAL
    {
        [return: NameVisibleAttribute(false)]
        public static double __Process(
            [VAR_INPUT("LREAL")]
                double MN,
            [VAR_INPUT("LREAL")]
                double IN,
            [VAR_INPUT("LREAL")]
                double MX)
        {
            double aReturn = IN;
            // Any comparison with NaN is false, so a NaN IN passes both tests unchanged and is
            // returned as NaN.
            if (aReturn < MN) aReturn = MN;
            if (aReturn > MX) aReturn = MX;
            return aReturn;
        }

        unsafe public static bool __Process_ENO(
            [return: VAR_OUTPUT("LREAL")]
            out double LIMIT,
            [VAR_INPUT("LREAL")]
            double MN,
            [VAR_INPUT("LREAL")]
            double IN,
            [VAR_INPUT("LREAL")]
            double MX)
        {
            LIMIT = __Process(MN, IN, MX);
            /* +INF, -INF and NaN are not valid */
            ulong nIN = *(ulong*)&IN;
            // Raw bits are compared because an equality test against NaN as a double is always
            // false.
            ulong nMN = *(ulong*)&MN;
            ulong nMX = *(ulong*)&MX;
            return nIN != 0x7FF0000000000000UL && nIN != 0xFFF0000000000000UL && nIN != 0xFFF8000000000000UL
                && nMN != 0x7FF0000000000000UL && nMN != 0xFFF0000000000000UL && nMN != 0xFFF8000000000000UL
                && nMX != 0x7FF0000000000000UL && nMX != 0xFFF0000000000000UL && nMX != 0xFFF8000000000000UL
                && MN < MX;
        }

    };
}
