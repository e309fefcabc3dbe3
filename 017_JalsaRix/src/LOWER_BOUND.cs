/*
 * Reports the lower index bound of an IEC array passed as ANY, or a negative code: -1 if the value
 * is not an array, -2 if DIM is anything but 1, and -3 if the array property query fails.
 */
using Eclr.Pcos;
using System.Iec61131Lib;

namespace JalsaRix
{
    [FUNCTION("DINT")]
    public class LOWER_BOUND
    {
      public static int __Process([VAR_INPUT("ANY", true)] ref Any ARR, [VAR_INPUT("DINT", true)] int DIM)
		{
			int retval = 0;

		    if (TypeInfo.IsIecArray(ARR.pRuntimeTypeHandle))
            {
                // Only the first dimension is handled, so DIM 2 gives -2 even on a two-dimensional
                // array.
                if (DIM == 1)
		        {
			        if((TypeInfo.GetIecArrayProperty(ARR.pRuntimeTypeHandle, out _, out _, out int lowerBound)))
			        {
				        retval = lowerBound;
			        }
			        else
			        {
				        retval = -3;
			        }
                }
		        else
                {
			        retval = -2;
		        }
            }
		    else
		    {
			    retval = -1;
		    }

			return retval;
		}
    }
}
