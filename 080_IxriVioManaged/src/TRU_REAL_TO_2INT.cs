/*
 * Splits the bytes behind an ANY input into two INT outputs, reversing the layout used to build a
 * REAL from two INTs. The ENO form returns false when the input's value pointer is zero.
 */
using System;  
using System.Iec61131Lib;

namespace IxriVio.Managed
{
    [FUNCTION_BLOCK()]
    public class TRU_REAL_TO_2INT
    {
        [VAR_OUTPUT("INT")]
        public Int16 OUT1;
        [VAR_OUTPUT("INT")]
        public Int16 OUT2;
        [VAR_INPUT("ANY")]
        public Any IN;

        public TRU_REAL_TO_2INT()
        {
        }

        public void __Init()
        {
        }

        public unsafe void __Process()
        {
            byte* inValue = (byte*)IN.pValue;

            if ((uint)inValue != 0)
            {
                // Bytes 2 and 3 form OUT1 and bytes 0 and 1 form OUT2. So a REAL 1.0 on a
                // little-endian host gives OUT1 = 16256 and OUT2 = 0. When the update is skipped,
                // both outputs keep their previous values.
                OUT1 = inValue[2];
                OUT1 += (Int16)(inValue[3] << 8);
                OUT2 = inValue[0];
                OUT2 += (Int16)(inValue[1] << 8);
            }
        }

        public unsafe bool __Process_ENO()
        {
            bool returnValue = true;

            byte* inValue = (byte*)IN.pValue;

            if ((uint)inValue != 0)
            {
                OUT1 = inValue[2];
                OUT1 += (Int16)(inValue[3] << 8);
                OUT2 = inValue[0];
                OUT2 += (Int16)(inValue[1] << 8);
            }
            else
                returnValue = false;

            return returnValue;
        }
    }
}
