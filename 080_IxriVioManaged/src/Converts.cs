/*
 * Reorders the four bytes of a REAL value without any numeric conversion. Each class applies one
 * fixed permutation of byte offsets 0 to 3. Each class also offers a plain __Process that returns
 * the reordered value and an __Process_ENO that writes it to OUT and returns a status.
 */
using System;  
using System.Iec61131Lib;

namespace IxriVio.Managed
{
    [FUNCTION("REAL")]
    public class TRU_REAL_BADC
    {
        public unsafe static Single __Process([VAR_INPUT("REAL")] Single IN)
        {
            Single result = 0;
            byte* source = (byte*)&IN;
            byte* destination = (byte*)&result;

            // Swaps the bytes inside each 16-bit half, so memory bytes A B C D become B A D C.
            // Applying the same permutation twice restores the input, so one function serves both
            // directions.
            destination[1] = source[0];
            destination[0] = source[1];
            destination[3] = source[2];
            destination[2] = source[3];

            return result;
        }

        /// <summary>
        /// No input can fail here, so the status stays true in every case. OUT receives the
        /// reordered value only after the permutation is complete.
        /// </summary>
        public unsafe static bool __Process_ENO(out Single OUT, [VAR_INPUT("REAL")] Single IN)
        {
            bool returnvalue = true;
            Single result = 0;
            OUT = 0;
            result = 0;

            byte* source = (byte*)&IN;
            byte* destination = (byte*)&result;

            destination[1] = source[0];
            destination[0] = source[1];
            destination[3] = source[2];
            destination[2] = source[3];
            
            OUT = result;

            return returnvalue;
        }
    }

    [FUNCTION("REAL")]
    public class TRU_REAL_DCBA
    {
        public unsafe static Single __Process([VAR_INPUT("REAL")] Single IN)
        {
            Single result = 0;
            byte* source = (byte*)&IN;
            byte* destination = (byte*)&result;

            // Reverses all four bytes, so A B C D become D C B A. Like the other two permutations,
            // it is its own inverse.
            destination[3] = source[0];
            destination[2] = source[1];
            destination[1] = source[2];
            destination[0] = source[3];

            return result;
        }

        public unsafe static bool __Process_ENO(out Single OUT, [VAR_INPUT("REAL")] Single IN)
        {
            bool returnvalue = true;
            Single result = 0;
            OUT = 0;
            result = 0;

            byte* source = (byte*)&IN;
            byte* destination = (byte*)&result;

            destination[3] = source[0];
            destination[2] = source[1];
            destination[1] = source[2];
            destination[0] = source[3];

            OUT = result;

            return returnvalue;
        }
    }

    [FUNCTION("REAL")]
    public class TRU_REAL_CDAB
    {
        public unsafe static Single __Process([VAR_INPUT("REAL")] Single IN)
        {
            Single result = 0;
            byte* source = (byte*)&IN;
            byte* destination = (byte*)&result;

            // Exchanges the two 16-bit halves but keeps the byte order inside each half, so A B C
            // D become C D A B.
            destination[2] = source[0];
            destination[3] = source[1];
            destination[0] = source[2];
            destination[1] = source[3];

            return result;
        }

        public unsafe static bool __Process_ENO(out Single OUT, [VAR_INPUT("REAL")] Single IN)
        {
            bool returnvalue = true;
            Single result = 0;
            OUT = 0;
            result = 0;

            byte* source = (byte*)&IN;
            byte* destination = (byte*)&result;

            destination[2] = source[0];
            destination[3] = source[1];
            destination[0] = source[2];
            destination[1] = source[3];

            OUT = result;

            return returnvalue;
        }
    }
}
