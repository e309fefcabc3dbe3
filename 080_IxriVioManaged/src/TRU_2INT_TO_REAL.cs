/*
 * Builds a REAL from two INT words by placing their raw bytes into the float, with no numeric
 * conversion.
 */
using System;  
using System.Iec61131Lib;

namespace IxriVio.Managed
{
    [FUNCTION("REAL")]
    public class TRU_2INT_TO_REAL
    {
        public TRU_2INT_TO_REAL()
        {
        }

        public unsafe static float __Process([VAR_INPUT("INT")]Int16 IN1, [VAR_INPUT("INT")]Int16 IN2)
        {
            float returnValue = 0;
            byte* destination = (byte*)&returnValue;

            // IN1 fills offsets 2 and 3 and IN2 fills offsets 0 and 1, so on a little-endian host
            // IN1 is the high word. For example, IN1 = 16256 (0x3F80) and IN2 = 0 give 1.0, and
            // the mask keeps only FF for a negative byte such as those of -1.
            destination[2] = (byte)(IN1 & 0xFF);
            destination[3] = (byte)((IN1 >> 8) & 0xFF);

            destination[0] = (byte)(IN2 & 0xFF);
            destination[1] = (byte)((IN2 >> 8) & 0xFF);

            return returnValue;
        }

        public unsafe static Boolean __Process_ENO(out float OUT, [VAR_INPUT("INT")]Int16 IN1, [VAR_INPUT("INT")] Int16 IN2)
        {
            bool returnValue = true;
            float result = 0;
            byte* destination = (byte*)&result;

            OUT = 0;

            destination[2] = (byte)(IN1 & 0xFF);
            destination[3] = (byte)((IN1 >> 8) & 0xFF);

            destination[0] = (byte)(IN2 & 0xFF);
            destination[1] = (byte)((IN2 >> 8) & 0xFF);

            OUT = result;

            return returnValue;
        }
    }
}
