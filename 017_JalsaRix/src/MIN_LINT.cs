/*
 * Returns the smaller of two LINT values. On a tie IN1 is returned, since the test is strictly
 * less.
 */
using System.Iec61131Lib;

namespace JalsaRix
{
    [FUNCTION("LINT")]
    public class MIN_LINT
    {
        [return: NameVisibleAttribute(false)]
        public static long __Process(
            [NameVisibleAttribute(false)]
            [VAR_INPUT("LINT")]
                long IN1,
            [NameVisibleAttribute(false)]
            [VAR_INPUT("LINT")]
                long IN2)
        {
            long aReturn = IN1;
            if (IN2 < IN1) aReturn = IN2;
            return aReturn;
        }
    };
}
