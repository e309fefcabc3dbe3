using System;
using System.Iec61131Lib;
using Iec61131Lib = System.Iec61131Lib;

// returns IN values according to BCD or error codes
// in the case of an error the OUT parameter will be "-1"


namespace JalsaRix
{
    [Iec61131Lib.FUNCTION("DINT")]
    public class W_BCD_TO_DINT
    {
       
        /// <summary>
        /// Reads up to four BCD nibbles, least significant first. For example, 0x1234 gives 4 + 30
        /// + 200 + 1000 = 1234.
        /// </summary>
        public static int __Process([Iec61131Lib.VAR_INPUT("WORD"),NameVisibleAttribute(false)] UInt16 IN)
        {
            int OUT = -1;
            UInt32 temp = 0;
			UInt16 digital = 0;
            UInt16 digit =1; //the multiple for current digit
            
            // The loop stops once the remaining bits are zero, so 0 yields 0 and leading zero
            // nibbles are skipped.
            while(IN != 0)
            {
                digital = (UInt16)(IN & 15);

                // Any nibble above 9 is not BCD, and the result is -1 immediately.
                if (digital <= 9)
                {
			    temp += digital * (UInt32)digit;
                    digit *= 10;
                    IN = (UInt16)(IN >> 4);
                }
                else
                    return OUT;  // error value
            }
			// saturation for DINT actual implementation
			if(temp <= Int32.MaxValue)
				OUT = (int)temp;

            return OUT;
        }

        /// <summary>
        /// Returns false and sets OUT to -1 for an invalid nibble; otherwise it returns true with
        /// the decoded value.
        /// </summary>
        public static bool __Process_ENO(out int OUT, [Iec61131Lib.VAR_INPUT("WORD"),  NameVisibleAttribute(false)] UInt16 IN)
        {
           
			UInt32 temp = 0;
			UInt16 digital = 0;
			UInt16 digit =1; //the multiple for current digit
			bool result = true;

            while(IN != 0)
            {
                digital = (UInt16)(IN & 15);

                if (digital <= 9)
                {
			    temp += digital * (UInt32)digit;
                    digit *= 10;
                    IN = (UInt16)(IN >> 4);
                }
                else
				{
					result = false;
					break;
				}
            }

				if (temp <= Int32.MaxValue && result == true)
				{
					OUT = (int)temp;
				}
				else
				{
					OUT = -1;
					result = false;
				}

				return result;
        }
        
    }
}
