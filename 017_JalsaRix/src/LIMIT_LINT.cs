/*
 * Clamps IN into the range MN to MX. __Process_ENO writes the same result to LIMIT and returns
 * true only when MN is strictly below MX.
 */
using System.Iec61131Lib;

namespace JalsaRix
{
    [FUNCTION("LINT")]
    public class LIMIT_LINT
    {
        [return: NameVisibleAttribute(false)]
        public static long __Process(
            [VAR_INPUT("LINT")]
                long MN,
            [VAR_INPUT("LINT")]
                long IN,
            [VAR_INPUT("LINT")]
                long MX)
        {
            long aReturn = IN;
            if (aReturn < MN) aReturn = MN;
            // The upper bound is applied last, so it wins when MN exceeds MX: MN=10, IN=5, MX=3
            // gives 10 and then 3.
            if (aReturn > MX) aReturn = MX;
            return aReturn;
        }

        [NameVisibleAttribute(false)]
        public static bool __Process_ENO(
            [return: VAR_OUTPUT("LINT")]
            ref long LIMIT,
            [VAR_INPUT("LINT")]
            long MN,
            [VAR_INPUT("LINT")]
            long IN,
            [VAR_INPUT("LINT")]
            long MX)
        {
            LIMIT = __Process(MN, IN, MX);
            return MN < MX;
        }
    };
}
