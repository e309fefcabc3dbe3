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
    public class DINT_TO_D_BCD
    {
        /// <summary>
        /// Generated cod and marshaling of function UInt32 __Process(Int32 IN)
        /// </summary>
        public static UInt32 __Process([VAR_INPUT("DINT"), NameVisible(false)] Int32 IN)
        {
            // A DWORD holds eight BCD digits, covering 0..99999999. Anything else yields
            // 0xffffffff.
            UInt32 OUT = 0xffffffff;
            if (IN >= 0 && IN <= 99999999) {
                OUT = 0;
                UInt32 digit = (UInt32) IN;
                int shift = 0;
                
                while (digit != 0)
                {
                    // Digits fill the nibbles from the low end. For example, 305 becomes 0x305.
                    OUT |= (digit % 10) << shift;
                    digit /= 10;    // next digit
                    shift += 4;     // shift into the next 4 bits
                }
            }

            return OUT;
        }

        #region Generated FUNCTION __Process_ENO method

        /// <summary>
        /// Generated cod and marshaling of function bool __Process_ENO(out UInt32 OUT, Int32 IN)
        /// </summary>
        public static bool __Process_ENO(out UInt32 OUT, [NameVisible(false), VAR_INPUT("DINT")] Int32 IN)
        {
			bool eno = true;
			// OUT is preset to the failure value so that the false path needs no extra assignment.
			OUT = 0xffffffff;
            if (IN >= 0 && IN <= 99999999)
            {
				OUT = 0;
                UInt32 digit = (UInt32)IN;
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
        #endregion
    }
}
