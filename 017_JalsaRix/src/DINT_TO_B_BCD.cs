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
    [FUNCTION("BYTE")]
    public class DINT_TO_B_BCD
    {
        /// <summary>
        /// Generated code and marshaling of function Byte __Process(Int32 IN)
        /// </summary>
        public static Byte __Process([VAR_INPUT("DINT"), NameVisible(false)] Int32 IN)
        {
            // A BYTE holds two BCD digits, so the valid range is 0..99. Anything outside it yields
            // 0xff.
            Byte OUT = 0xff;

            if (IN >= 0 && IN <= 99) {
                OUT = 0;
                Byte digit = (Byte) IN;
                SByte shift = 0;
                
                while (digit != 0)
                {
                    // Each digit goes into a nibble. For example, 42 becomes 0x42.
                    OUT |= (Byte) ((digit % 10) << shift);
                    digit /= 10;    // next digit
                    shift += 4;     // shift into the next 4 bits
                }
            }

            return OUT;
        }

        /// <summary>
        /// Generated cod and marshaling of function bool __Process_ENO(out Byte OUT, Int32 IN)
        /// </summary>
        public static bool __Process_ENO(out Byte OUT, [VAR_INPUT("DINT"), NameVisible(false)] Int32 IN)
        {
            // Out-of-range inputs leave 0xff and return false.
            OUT = 0xff;
            bool eno = true;
            if (IN >= 0 && IN <= 99) {
                OUT = 0;
                Byte digit = (Byte) IN;
                SByte shift = 0;
                
                while (digit != 0)
                {
                    OUT |= (Byte) ((digit % 10) << shift);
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
