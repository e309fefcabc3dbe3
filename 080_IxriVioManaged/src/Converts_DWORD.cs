/*
 * Moves 32-bit patterns between REAL and DWORD and reorders the bytes of DWORD values. The
 * REAL/DWORD pair copies bytes to the same offsets, so the bit pattern is kept and only the
 * declared type changes. The three DWORD classes apply the same offset permutations as their REAL
 * counterparts. Each class pairs a returning __Process with an __Process_ENO that writes OUT and
 * returns true for every input.
 */
using System;  
using System.Iec61131Lib;

namespace IxriVio.Managed
{
    [FUNCTION("DWORD")]
    public class TRU_REAL_TO_DWORD
    {
        /// <summary>
        /// Reinterprets the float's IEEE 754 bits as an unsigned integer rather than converting the
        /// number. For example, 1.0 yields 0x3F800000 (1065353216), not 1, and -0.0 yields
        /// 0x80000000.
        /// </summary>
        public unsafe static UInt32 __Process([VAR_INPUT("REAL")] Single IN)
        {
            UInt32 result = 0;
            byte* source = (byte*)&IN;
            byte* dest = (byte*)&result;

            // Each byte keeps its offset, so the result equals the float's bit pattern whatever
            // the host byte order.
            dest[0] = source[0];
            dest[1] = source[1];
            dest[2] = source[2];
            dest[3] = source[3];

            return result;
        }

        public unsafe static bool __Process_ENO(out UInt32 OUT, [VAR_INPUT("REAL")] Single IN)
        {
            bool returnvalue = true;
            UInt32 result = 0;
            OUT = 0;
            result = 0;

            byte* source = (byte*)&IN;
            byte* dest = (byte*)&result;

            dest[0] = source[0];
            dest[1] = source[1];
            dest[2] = source[2];
            dest[3] = source[3];

            OUT = result;

            return returnvalue;
        }
    }

    [FUNCTION("REAL")]
    public class TRU_DWORD_TO_REAL
    {
        /// <summary>
        /// This is the inverse of the REAL-to-DWORD copy, so 0x3F800000 gives 1.0. 0x7F800000 comes
        /// back as positive infinity, and any pattern with all exponent bits set and a nonzero
        /// fraction comes back as a NaN.
        /// </summary>
        public unsafe static Single __Process([VAR_INPUT("DWORD")] UInt32 IN)
        {
            Single result = 0;
            byte* source = (byte*)&IN;
            byte* dest = (byte*)&result;

            dest[0] = source[0];
            dest[1] = source[1];
            dest[2] = source[2];
            dest[3] = source[3];

            return result;
        }

        public unsafe static bool __Process_ENO(out Single OUT, [VAR_INPUT("DWORD")] UInt32 IN)
        {
            bool returnvalue = true;
            Single result = 0;
            OUT = 0;
            result = 0;

            byte* source = (byte*)&IN;
            byte* dest = (byte*)&result;

            dest[0] = source[0];
            dest[1] = source[1];
            dest[2] = source[2];
            dest[3] = source[3];

            OUT = result;

            return returnvalue;
        }
    }

    [FUNCTION("DWORD")]
    public class TRU_DWORD_CDAB
    {
        public unsafe static UInt32 __Process([VAR_INPUT("DWORD")] UInt32 IN)
        {
            UInt32 result = 0;
            byte* source = (byte*)&IN;
            byte* dest = (byte*)&result;

            // Swaps the 16-bit halves. On a little-endian host, 0x11223344 is stored as 44 33 22
            // 11, becomes 22 11 44 33, and reads back as 0x33441122.
            dest[2] = source[0];
            dest[3] = source[1];
            dest[0] = source[2];
            dest[1] = source[3];

            return result;
        }

        public unsafe static bool __Process_ENO(out UInt32 OUT, [VAR_INPUT("DWORD")] UInt32 IN)
        {
            // OUT = 0 satisfies definite assignment of the out parameter. The real value is stored
            // only after the permutation, and the status is always true.
            bool returnvalue = true;
            UInt32 result = 0;
            OUT = 0;
            result = 0;

            byte* source = (byte*)&IN;
            byte* dest = (byte*)&result;

            dest[2] = source[0];
            dest[3] = source[1];
            dest[0] = source[2];
            dest[1] = source[3];

            OUT = result;

            return returnvalue;
        }
    }

    [FUNCTION("DWORD")]
    public class TRU_DWORD_BADC
    {
        public unsafe static UInt32 __Process([VAR_INPUT("DWORD")] UInt32 IN)
        {
            UInt32 result = 0;
            byte* source = (byte*)&IN;
            byte* dest = (byte*)&result;

            // Swaps the bytes within each half. On a little-endian host, 0x11223344 becomes
            // 0x22114433.
            dest[1] = source[0];
            dest[0] = source[1];
            dest[3] = source[2];
            dest[2] = source[3];

            return result;
        }

        public unsafe static bool __Process_ENO(out UInt32 OUT, [VAR_INPUT("DWORD")] UInt32 IN)
        {
            bool returnvalue = true;
            UInt32 result = 0;
            OUT = 0;
            result = 0;

            byte* source = (byte*)&IN;
            byte* dest = (byte*)&result;

            dest[1] = source[0];
            dest[0] = source[1];
            dest[3] = source[2];
            dest[2] = source[3];

            OUT = result;

            return returnvalue;
        }
    }

    [FUNCTION("DWORD")]
    public class TRU_DWORD_DCBA
    {
        public unsafe static UInt32 __Process([VAR_INPUT("DWORD")] UInt32 IN)
        {
            UInt32 result = 0;
            byte* source = (byte*)&IN;
            byte* dest = (byte*)&result;

            // Full reversal, so 0x11223344 becomes 0x44332211 on either host byte order.
            dest[3] = source[0];
            dest[2] = source[1];
            dest[1] = source[2];
            dest[0] = source[3];

            return result;
        }

        public unsafe static bool __Process_ENO(out UInt32 OUT, [VAR_INPUT("DWORD")] UInt32 IN)
        {
            bool returnvalue = true;
            UInt32 result = 0;
            OUT = 0;
            result = 0;

            byte* source = (byte*)&IN;
            byte* dest = (byte*)&result;

            dest[3] = source[0];
            dest[2] = source[1];
            dest[1] = source[2];
            dest[0] = source[3];

            OUT = result;

            return returnvalue;
        }
    }
}
