/*-----------------------------------------------------------------------------------------
 * Description: minimum function for strings.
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
        /// String minimum by the order of FWUtils.StringCompare. The output is an empty string
        /// whenever an error is recorded.
        /// </summary>
        [FUNCTION("STRING")]
     
        public class MIN_STRING
        {
          #region Process input
            
            /// <summary>
            /// A non-zero error code is logged and the domain is aborted. The ENO overload below
            /// returns false instead of aborting.
            /// </summary>
            public static void __Process(ref IecStringEx MIN_STRING, [VAR_INPUT("STRING", true)][NameVisible(false)] ref IecStringEx IN1, [VAR_INPUT("STRING", true)][NameVisible(false)] ref IecStringEx IN2)
            {
                ushort Q;
                ushort ID;

                // Min declares its out parameters as (errorID, errorQ), so here Q receives the
                // error ID and ID receives the error code.
                Min(ref MIN_STRING, ref IN1, ref IN2, out Q, out ID);

                // Q holds the error ID, which is non-zero exactly when an error occurred.
                if (Q != 0)
                {
                    ErrorLog.SetError(ID, Q, PcosDomain.GetHandle());
                    PcosDomain.Abort((ushort)SystemEvents.ExcString);
                }
            }

            /// <summary>
            /// Returns the smaller string of two strings.
            /// </summary>
            /// <param name="IN1"> of type STRING. Stores the first string to compare.</param>
            /// <param name="IN2">of type STRING. Stores the second string to compare.</param>
            /// <returns>Yields True, if processing was valid, otherwise false.</returns> 
            public static bool __Process_ENO(ref IecStringEx MIN_STRING, [VAR_INPUT("STRING", true)][NameVisible(false)] ref IecStringEx IN1, [VAR_INPUT("STRING", true)][NameVisible(false)] ref IecStringEx IN2)
            {
                ushort Q;
                ushort ID;
                Min(ref MIN_STRING, ref IN1, ref IN2, out Q, out ID);

                return (Q == 0);
            }

            
            /// <summary>
            /// Evaluate the minimum string of two strings.
            /// </summary>
            /// <param name="MIN_STRING"> of type STRING. Stores the output string.</param>
            /// <param name="IN1">of type STRING. References to the first string to compare.</param>
            /// <param name="IN2">of type STRING. References to the second string to compare.</param>
            /// <param name="errorID">of type ushort. Stores the part of error code.</param>
            /// <param name="errorQ">of type ushort. Stores the error code.</param>
            private static unsafe void Min(ref IecStringEx MIN_STRING, ref IecStringEx IN1, ref IecStringEx IN2,
                                                    out ushort errorID, out ushort errorQ)
            {
                byte* str = MIN_STRING.GetIecString();
                byte* iecStr1 = IN1.GetIecString();
                byte* iecStr2 = IN2.GetIecString();
                errorID = 0;
                errorQ = 0;

                // On equal strings IN1 is copied.
                if (FWUtils.StringCompare(iecStr1, iecStr2) <= 0)
                {
                    // The chosen input must fit the output's capacity, otherwise error 18 is
                    // recorded.
                    if (IN1.currentLength <= MIN_STRING.maximumLength)
                    {
                        // A negative current length cannot be copied and raises error 19.
                        if (IN1.currentLength >= 0)
                        {
                            MIN_STRING.currentLength = IN1.currentLength;
                            Eclr.Helper.Copy(str, iecStr1, (uint)IN1.currentLength);
                            // A terminating zero is written after the copied bytes. At the maximum
                            // length this writes at index maximumLength, so the buffer needs one
                            // byte beyond that.
                            str[IN1.currentLength] = 0;
                        }
                        else
                        {
                            errorQ = (ushort)ErrorCodes.StrErrInputTooShortQualifier;
                            errorID = (ushort)ErrorCodes.StrErrInputTooShortIdentifier;
                        }
                    }
                    else
                    {
                        errorQ = (ushort)ErrorCodes.StrErrOutputTooShortQualifier;
                        errorID = (ushort)ErrorCodes.StrErrOutputTooShortIdentifier;
                    }
                }
                else
                {
                    if (IN2.currentLength <= MIN_STRING.maximumLength)
                    {
                        if (IN2.currentLength >= 0)
                        {
                            MIN_STRING.currentLength = IN2.currentLength;
                            Eclr.Helper.Copy(str, iecStr2, (uint)IN2.currentLength);
                            str[IN2.currentLength] = 0;
                        }
                        else
                        {
                            errorQ = (ushort)ErrorCodes.StrErrInputTooShortQualifier;
                            errorID = (ushort)ErrorCodes.StrErrInputTooShortIdentifier;
                        }
                    }
                    else
                    {
                        errorQ = (ushort)ErrorCodes.StrErrOutputTooShortQualifier;
                        errorID = (ushort)ErrorCodes.StrErrOutputTooShortIdentifier;
                    }
                }

                // reset output on error
                if(errorID != 0)
                {
                    // Any error leaves an empty output instead of a partial copy.
                    MIN_STRING.currentLength = 0;
                    *str = 0;
                }
            }            
          #endregion
        }

}
