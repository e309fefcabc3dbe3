/*
 * Returns the byte size of the value passed as ANY, read from its runtime type handle. A zero or
 * negative size from the type query is reported as 0.
 */
using Eclr;
using System.Iec61131Lib;

namespace JalsaRix
{
    [FUNCTION("UDINT")]
    public class SIZEOF
    {

        public static uint __Process([VAR_INPUT("ANY", true)] ref Any IN)
        {
            int size = TypeInfo.GetSize(IN.pRuntimeTypeHandle);
            uint retval = 0;

            if (size > 0)
            {
                retval = (uint)size;
            }

            return retval;
        }
    }
}
