using System;
using System.Iec61131Lib;
using Eclr;
using Eclr.Pcos;
using System.Diagnostics.CodeAnalysis;

namespace JalsaRix
{
    /// <summary>
    /// Converts values from one type to another
    /// </summary>
    [FUNCTION("WORD")]
    public class DINT_TO_W_BCD
    {
        /// <summary>
        /// Generated cod and marshaling of function UInt16 __Process(Int32 IN)
        /// </summary>
        public static UInt16 __Process([VAR_INPUT("DINT"), NameVisible(false)] Int32 IN)
        {
            // A WORD holds four BCD digits, covering 0..9999. Anything else yields 0xffff.
            UInt16 OUT = 0xffff;
            if (IN >= 0 && IN <= 9999)
            {
                OUT = 0;
                UInt16 digit = (UInt16)IN;
                Int16 shift = 0;

                while (digit != 0)
                {
                    // Each decimal digit is placed in its own nibble. For example, 9876 becomes
                    // 0x9876.
                    OUT |= (UInt16)((digit % 10) << shift);
                    digit /= 10;    // next digit
                    shift += 4;     // shift into the next 4 bits
                }
            }

            return OUT;
        }

        /// <summary>
        /// Generated cod and marshaling of function bool __Process_ENO(out UInt16 OUT, Int32 IN)
        /// </summary>
        public static bool __Process_ENO(ref UInt16 OUT, [VAR_INPUT("DINT"), NameVisible(false)] Int32 IN)
        {
            // Out-of-range inputs leave 0xffff and return false.
            OUT = 0xffff;
            bool eno = true;
            if (IN >= 0 && IN <= 9999)
            {
                OUT = 0;
                UInt16 digit = (UInt16)IN;
                Int16 shift = 0;

                while (digit != 0)
                {
                    OUT |= (UInt16)((digit % 10) << shift);
                    digit /= 10;    // next digit
                    shift += 4;     // shift into the next 4 bits
                }
            }
            else
            {
                eno = false;
            }
            return eno;
        }
    }
}
