/*
 * Reads the runtime type handle of ARR and, for an IEC array with DIM equal to 1, returns nmax +
 * nmin - 1 from its array properties. Failures come back as negative codes: -1 when ARR is not an
 * IEC array, -2 for any DIM other than 1, -3 when the property lookup returns false, and -4 when
 * nmax exceeds int.MaxValue - nmin.
 */
using System;
using System.Iec61131Lib;

namespace JalsaRix
{
    [FUNCTION("DINT")]
    public class UPPER_BOUND
    {
        [return: NameVisibleAttribute(false)]
        public static int __Process(
            [VAR_INPUT("ANY", true)]
                ref Any ARR,
            [VAR_INPUT("DINT", true)]
                int DIM)
        {
            unsafe
            {
                int nReturn = int.MinValue;
                if (Eclr.Pcos.TypeInfo.IsIecArray(ARR.pRuntimeTypeHandle))
                {
                    if (DIM == 1)
                    {
                        nuint nstep;
                        int nmin, nmax;
                        if (Eclr.Pcos.TypeInfo.GetIecArrayProperty(ARR.pRuntimeTypeHandle, out nstep, out nmin, out nmax))
                        {
                            // Keeps the sum nmax + nmin within int range when nmin is not
                            // negative.
                            if (nmax <= int.MaxValue - nmin)
                            {
                                // With nmin=1 and nmax=10 this gives 10 + 0 = 10.
                                nReturn = nmax + (nmin - 1);
                            }
                            else
                            {
                                nReturn = -4;
                            }
                        }
                        else
                        {
                            nReturn = -3;
                        }
                    }
                    else
                    {
                        nReturn = -2;
                    }
                }
                else
                {
                    nReturn = -1;
                }
                return nReturn;
            }
        }

    };
}
