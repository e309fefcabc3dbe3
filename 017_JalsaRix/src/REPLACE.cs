/*-----------------------------------------------------------------------------------------
 * Description: 'Replace' function for strings.
 * 
 *-----------------------------------------------------------------------------------------*/
using System.Iec61131Lib;
using System.Diagnostics;
using Eclr;
using Eclr.Pcos;

namespace JalsaRix
{
    #pragma warning disable 1591
    /// <summary>
    /// Replaces L characters of IN1, starting at 1-based position P, with IN2.
    /// </summary>
    [FUNCTION("STRING")]

    public class REPLACE
    {
        #region Process input

        /// <summary>
        /// A non-zero error code is logged and the domain is aborted. The ENO overloads return
        /// false instead.
        /// </summary>
        public static void __Process(ref IecStringEx REPLACE, [VAR_INPUT("STRING", true)] ref IecStringEx IN1, [VAR_INPUT("STRING", true)] ref IecStringEx IN2,
            [VAR_INPUT("ANY_INT", true)] ref Any L, [VAR_INPUT("ANY_INT", true)] ref Any P)
        {
            ushort Q;
            ushort ID;

            // Replace declares its out parameters as (errorID, errorQ), so here Q receives the
            // error ID and ID receives the error code.
            Replace(ref REPLACE, ref IN1, ref IN2, ref L, ref P, out Q, out ID);

            if (Q != 0)
            {
                ErrorLog.SetError(ID, Q, PcosDomain.GetHandle());
                PcosDomain.Abort((ushort)SystemEvents.ExcString);
            }

        }

        /// <summary>
        /// Replaces the string in REPLACE at the position 'P' with length 'L' with the string in IN2. 
        /// </summary>
        /// <param name="REPLACE"> of type STRING. Stores the output string.</param>
        /// <param name="IN1">of type STRING. References to the first string.</param>
        /// <param name="IN2">of type STRING. References to the second string to insert.</param>
        /// <param name="L"> of type ANY_INT. Stores the number of characters to delete.</param>
        /// <param name="P">of type ANY_INT. Stores the position in the output string to delete from.</param>
        /// <returns>Yields True, if processing was valid, otherwise false.</returns> 
        public static bool __Process_ENO(ref IecStringEx REPLACE, [VAR_INPUT("STRING", true)] ref IecStringEx IN1, [VAR_INPUT("STRING", true)] ref IecStringEx IN2,
            [VAR_INPUT("ANY_INT", true)] ref Any L, [VAR_INPUT("ANY_INT", true)] ref Any P)
        {
            ushort Q;
            ushort ID;

            // Q holds the error ID, which is non-zero exactly when an error occurred.
            Replace(ref REPLACE, ref IN1, ref IN2, ref L, ref P, out Q, out ID);

            return (Q == 0);
        }

        
        /// <summary>
        /// Replaces the part of a string by another string. 
        /// </summary>
        /// <param name="REPLACE">of type STRING. Stores the output string.</param>
        /// <param name="IN1">of type STRING. References to the first string.</param>
        /// <param name="IN2">of type STRING. References to the second string to insert.</param>
        /// <param name= "L">of type ANY_INT. Stores the number of characters to delete</param>
        /// <param name="P">of type ANY_INT. Stores the position in the output string to delete from.</param>
        /// <param name="errorID">of type ushort. Stores the part of error code.</param>
        /// <param name="errorQ">of type ushort. Stores the error code.</param>
        private static unsafe void Replace(ref IecStringEx REPLACE, ref IecStringEx IN1, ref IecStringEx IN2, ref Any L, ref Any P,
                                                out ushort errorID, out ushort errorQ)
        {
            byte* str = REPLACE.GetIecString();
            byte* iecStr2 = IN2.GetIecString();

            errorID = 0;
            errorQ = 0;

            // convert L and P to short and record all errors
            short strLen;
            short L1;
            short P1 = 0;
            // L and P, of any integer width, are narrowed to short. A failure raises error 23.
            bool noError = (FWUtils.CheckAnyIntLimited(ref L, out L1) && FWUtils.CheckAnyIntLimited(ref P, out P1));
            if (!noError)
            {
                errorQ = (ushort)ErrorCodes.StrErrInvDTypeQualifier;
                errorID = (ushort)ErrorCodes.StrErrInvDTypeIdentifier;
            }
            else
            {
                // required length of the output string for char excess test
                strLen = (short)(IN1.currentLength - L1 + IN2.currentLength);

                // test if args are valid and record errors
                noError = ((strLen) <= REPLACE.maximumLength) && 
                          ((char*)str != (char*)iecStr2) &&
                          ((IN1.currentLength) >= (L1 + P1 - 1)) && 
                          ((P1 > 0)) && 
                          ((L1 >= 0));
                if (!noError)
                {
                    // Only the first failing condition is reported, in this order: 18 length, 21
                    // aliasing, 19 range, 20 position or length.
                    if ((strLen) > REPLACE.maximumLength)
                    {
                        errorQ = (ushort)ErrorCodes.StrErrOutputTooShortQualifier;
                        errorID = (ushort)ErrorCodes.StrErrOutputTooShortIdentifier;
                    }
                    else if ((char*)str == (char*)iecStr2)
                    {
                        errorQ = (ushort)ErrorCodes.StrErrIdenticalQualifier;
                        errorID = (ushort)ErrorCodes.StrErrIdenticalIdentifier;
                    }
                    else if ((IN1.currentLength) < (L1 + P1 - 1))
                    {
                        errorQ = (ushort)ErrorCodes.StrErrInputTooShortQualifier;
                        errorID = (ushort)ErrorCodes.StrErrInputTooShortIdentifier;
                    }
                    else if ((P1 <= 0))
                    {
                        errorQ = (ushort)ErrorCodes.StrErrInvParQualifier;
                        errorID = (ushort)ErrorCodes.StrErrInvParIdentifier;
                    }
                    else if ((L1 < 0))
                    {
                        errorQ = (ushort)ErrorCodes.StrErrInvParQualifier;
                        errorID = (ushort)ErrorCodes.StrErrInvParIdentifier;
                    }
                }
                else
                {   // no error occured, evaluate the replaced string
                    byte* pIn1Data = IN1.GetIecString();
                    Replace(str, pIn1Data, IN1.currentLength, iecStr2, IN2.currentLength, L1, P1, strLen);
                    REPLACE.currentLength = strLen;
                }
            }

            // reset output on error
            if (errorID != 0)
            {
                REPLACE.currentLength = 0;
                *str = 0;
            }
        }
        
        /// <summary>
        /// Both pos and len are 1-based. The prefix is copied, then the tail is moved to its new
        /// place, then IN2 is written into the gap, and finally the terminator is placed.
        /// </summary>
        private static unsafe void Replace(byte* pOutStr, byte* pInStr1, short len1, byte* pInStr2, short len2, short len, short pos, short outStrLen)
        {
            // When the output and IN1 are different buffers, the prefix must be copied first.
            if (pOutStr != pInStr1)
            {
                // Copies pos - 1 prefix characters, for example 1 character when pos = 2.
                Eclr.Helper.Copy(pOutStr, pInStr1, (uint)(pos - 1));
                Eclr.Helper.Copy(pOutStr + pos + len2 - 1, pInStr1 + pos + len - 1, (uint)(len1 - pos - len + 1));
            }
            else
            {
                // overlapping memory
                FWUtils.MemCopy(pOutStr + pos + len2 - 1, pInStr1 + pos + len - 1, (short)(len1 - pos - len + 1));
            }

            // IN2 is copied last, so that the tail has already been moved out of the bytes it
            // overwrites.
            Eclr.Helper.Copy(pOutStr + pos - 1, pInStr2, (uint)len2);
            *(pOutStr + outStrLen) = 0x00;
        }

        /// <summary>
        /// Replaces the part of a string by another string. 
        /// </summary>
        /// <param name="REPLACE">of type STRING. Stores the output string.</param>
        /// <param name="IN1">of type STRING. References to the first string.</param>
        /// <param name="IN2">of type STRING. References to the second string to insert.</param>
        /// <param name= "L">of type DINT. Stores the number of characters to delete</param>
        /// <param name="P">of type DINT. Stores the position in the output string to delete from.</param>
        /// <returns>Yields True, if processing was valid, otherwise false.</returns>
        public static unsafe bool __Process_ENO(ref IecStringEx REPLACE, [VAR_INPUT("STRING", true)] ref IecStringEx IN1,
                                                [VAR_INPUT("STRING", true)] ref IecStringEx IN2,
                                                [VAR_INPUT("DINT", true)] int L,
                                                [VAR_INPUT("DINT", true)] int P)
        {
            byte* str = REPLACE.GetIecString();
            byte* iecStr2 = IN2.GetIecString();
            bool noError = true;
            short strLen;
            short L1;
            short P1;
            // The narrowing result is ignored here, so out-of-range L or P are not reported as
            // error 23. Only the checks below apply.
            FWUtils.CheckInt32Limited(L, out L1);
            FWUtils.CheckInt32Limited(P, out P1);
            strLen = (short)(IN1.currentLength - L1 + IN2.currentLength);

            if (((strLen) > REPLACE.maximumLength) ||
                        ((char*)str == (char*)iecStr2) ||
                        ((IN1.currentLength) < (L1 + P1 - 1)) ||
                        ((P1 <= 0)) ||
                        ((L1 < 0)))
            {
                noError = false;
            }
            else
            {
                byte* pIn1Data = IN1.GetIecString();
                Replace(str, pIn1Data, IN1.currentLength, iecStr2, IN2.currentLength, L1, P1, strLen);
                REPLACE.currentLength = strLen;
            }

            if (!noError)
            {
                REPLACE.currentLength = 0;
                *str = 0;
            }

            return noError;
        }
        
        /// <summary>
        /// Replaces the part of a string by another string. 
        /// </summary>
        /// <param name="REPLACE">of type STRING. Stores the output string.</param>
        /// <param name="IN1">of type STRING. References to the first string.</param>
        /// <param name="IN2">of type STRING. References to the second string to insert.</param>
        /// <param name= "L">of type UDINT. Stores the number of characters to delete</param>
        /// <param name="P">of type UDINT. Stores the position in the output string to delete from.</param>
        /// <returns>Yields True, if processing was valid, otherwise false.</returns>
        /// <seealso cref="SCOPY"/>
        public static unsafe bool __Process_ENO(ref IecStringEx REPLACE, [VAR_INPUT("STRING", true)] ref IecStringEx IN1,
                                                [VAR_INPUT("STRING", true)] ref IecStringEx IN2,
                                                [VAR_INPUT("UDINT", true)] uint L,
                                                [VAR_INPUT("UDINT", true)] uint P)
        {
            byte* str = REPLACE.GetIecString();
            byte* iecStr2 = IN2.GetIecString();
            bool noError = true;
            short strLen;
            short L1;
            short P1;
            FWUtils.CheckUInt32Limited(L, out L1);
            FWUtils.CheckUInt32Limited(P, out P1);
            strLen = (short)(IN1.currentLength - L1 + IN2.currentLength);

            // This unsigned overload has no L < 0 test.
            if (((strLen) > REPLACE.maximumLength) ||
                        ((char*)str == (char*)iecStr2) ||
                        ((IN1.currentLength) < (L1 + P1 - 1)) ||
                        ((P1 <= 0)))
            {
                noError = false;
            }
            else
            {
                byte* pIn1Data = IN1.GetIecString();
                Replace(str, pIn1Data, IN1.currentLength, iecStr2, IN2.currentLength, L1, P1, strLen);
                REPLACE.currentLength = strLen;
            }

            if (!noError)
            {
                REPLACE.currentLength = 0;
                *str = 0;
            }

            return noError;


          }

        /// <summary>
        /// The 64-bit overload follows the same steps as the DINT variant.
        /// </summary>
        public static unsafe bool __Process_ENO(ref IecStringEx REPLACE, [VAR_INPUT("STRING", true)] ref IecStringEx IN1, [VAR_INPUT("STRING", true)] ref IecStringEx IN2,
            [VAR_INPUT("LINT", true)] long L, [VAR_INPUT("LINT", true)] long P)
        {
            byte* str = REPLACE.GetIecString();
            byte* iecStr2 = IN2.GetIecString();
            bool noError = true;
            short strLen;
            short L1;
            short P1;
            FWUtils.CheckInt64Limited(L, out L1);
            FWUtils.CheckInt64Limited(P, out P1);
            strLen = (short)(IN1.currentLength - L1 + IN2.currentLength);

            if (((strLen) > REPLACE.maximumLength) ||
                        ((char*)str == (char*)iecStr2) ||
                        ((IN1.currentLength) < (L1 + P1 - 1)) ||
                        ((P1 <= 0)) ||
                        ((L1 < 0)))
            {
                noError = false;
            }
            else
            {
                byte* pIn1Data = IN1.GetIecString();
                Replace(str, pIn1Data, IN1.currentLength, iecStr2, IN2.currentLength, L1, P1, strLen);
                REPLACE.currentLength = strLen;
            }

            if (!noError)
            {
                REPLACE.currentLength = 0;
                *str = 0;
            }

            return noError; 
        }
                
        #endregion
    }


}
