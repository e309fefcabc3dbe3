/*
 * Searches IN1 for the first occurrence of IN2 and returns its 1-based start position, or 0 when
 * IN2 is longer than IN1 or does not occur. A mismatch after a partial match rewinds the scan to
 * just after that match's start, so overlapping candidates are not skipped.
 */
using System;
using System.Iec61131Lib;

namespace JalsaRix
{
    /// <summary>
    /// Finds the position of IN2 within IN1.
    /// </summary>
    [FUNCTION("INT")]
    public class FIND
    {
        /// <summary>
        /// Generated code and marshaling of function Int16 __Process(IecStringEx IN1, IecStringEx IN2)
        /// </summary>
        public static unsafe Int16 __Process([VAR_INPUT("STRING", true)]ref IecStringEx IN1, 
                                             [VAR_INPUT("STRING", true)]ref IecStringEx IN2)
        {
            Int16 FIND = 0;

            if (IN2.currentLength <= IN1.currentLength)
            {
                byte* in1 = IN1.GetIecString();
                byte* in2 = IN2.GetIecString();

                Int16 len1 = IN1.currentLength;
                Int16 index2 = 0;

                for (Int16 index1 = 0;index1 < len1;index1++)
                {
                    if(in1[index1] == in2[index2])
                    {
                        if(FIND == 0)
                        {
                            FIND = (Int16)(index1+1);
                        }
                        index2++;
                        if(index2 == IN2.currentLength)
                        {
                           break;
                        }
                    }
                    else
                    {
                        if (index2 > 0)
                        {
                            // For IN1 "aab" and IN2 "ab", the mismatch at index 1 rewinds index1
                            // to 0, the loop increment moves it to 1, and the match found there
                            // returns 2.
                            index1 = (Int16)(index1 - index2);
                        }
                        FIND = 0;
                        index2 = 0;
                    }
                }
                // Clears a partial match that the end of IN1 cut off, such as "ab" at the end of
                // "xab" when searching for "abc".
                if((index2 < IN2.currentLength))
                {
                    FIND = 0;
                }
            }
            return FIND;
        }
    }
}
