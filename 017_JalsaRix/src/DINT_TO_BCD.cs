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
    [FUNCTION("DWORD")]
    public class DINT_TO_BCD
    {
        /// <summary>
        /// Generated cod and marshaling of function UInt32 __Process(Int32 IN)
        /// </summary>
        public static UInt32 __Process([VAR_INPUT("DINT"), NameVisible(false)] Int32 IN)
        {
            // 0xffffffff is the result for inputs outside 0..99999999, which is the most that 8
            // BCD digits can hold.
            UInt32 OUT = 0xffffffff;

            if (IN >= 0 && IN <= 99999999) {
                OUT = 0;
                UInt32 digit = (UInt32) IN;
                int shift = 0;
                
                while (digit != 0)
                {
                    // Each decimal digit goes into its own nibble, lowest digit first. For
                    // example, 1234 becomes 0x1234.
                    OUT |= (digit % 10) << shift;
                    digit /= 10;    // next digit
                    shift += 4;     // shift into the next 4 bits
                }
            }

            return OUT;
        }

        /// <summary>
        /// Generated cod and marshaling of function bool __Process_ENO(out UInt32 OUT, Int32 IN)
        /// </summary>
        public static bool __Process_ENO(ref UInt32 OUT, [VAR_INPUT("DINT"), NameVisible(false)] Int32 IN)
        {
            // On failure, OUT keeps the all-ones value and false is returned.
            OUT = 0xffffffff;
            bool eno = true;

            if (IN >= 0 && IN <= 99999999) {
                OUT = 0;
                UInt32 digit = (UInt32) IN;
                int shift = 0;
                
                while (digit != 0)
                {
                    OUT |= (digit % 10) << shift;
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
