using System;
using System.Iec61131Lib;
using Eclr.Pcos;
using Eclr;

namespace JalsaRix
{
    /// <summary>
    /// IEC DELETE function: removes L characters from IN starting at the 1-based position P. The
    /// plain variant aborts the task on error, while the ENO variants only report the failure.
    /// </summary>
    [FUNCTION("STRING")]
    public class DELETE
    {

        /// <summary>
        /// Generated code and marshaling of function void __Process(IecStringEx DELETE, IecStringEx IN, Any L, Any P, out UInt16 errorID, out UInt16 errorQ)
        /// </summary>
        public static void __Process(ref IecStringEx DELETE, 
                                     [VAR_INPUT("STRING", true)] ref IecStringEx IN, 
                                     [VAR_INPUT("ANY_INT", true)] ref Any L,
                                     [VAR_INPUT("ANY_INT", true)] ref Any P)
        {
            UInt16 errorID = 0;
            UInt16 errorQ = 0;
            // Error codes come back through out parameters so this variant and the ENO variant can
            // share the same checks.
            Delete(ref DELETE, ref IN, ref L, ref P, out errorID, out errorQ);
            if (errorID != 0)
            {
                // Log first, then abort, so the error is recorded before PcosDomain.Abort stops
                // the task.
                ErrorLog.SetError(errorQ, errorID, PcosDomain.GetHandle());
                PcosDomain.Abort((ushort)SystemEvents.ExcString);
            }
        }

        /// <summary>
        /// Generated code and marshaling of function bool __Process_ENO(IecStringEx DELETE, IecStringEx IN, Any L, Any P, out UInt16 errorID, out UInt16 errorQ)
        /// </summary>
        public static bool __Process_ENO(ref IecStringEx DELETE, 
                                         [VAR_INPUT("STRING", true)] ref IecStringEx IN, 
                                         [VAR_INPUT("ANY_INT", true)] ref Any L,
                                         [VAR_INPUT("ANY_INT", true)] ref Any P)
        {
            UInt16 errorID = 0;
            UInt16 errorQ = 0;
            Delete(ref DELETE, ref IN, ref L, ref P, out errorID, out errorQ);
            // The ENO variant never aborts. A nonzero errorID only turns into a false return.
            return (errorID == 0);
        }


#region Original DELETE Function

		/// <summary>
		/// Deletes L characters of IN starting at position P and writes the
		/// result and its current length into DELETE.
		///
		/// On error the DELETE string is emptied.
		/// </summary>
		public static unsafe void Delete(ref IecStringEx DELETE, ref IecStringEx IN, 
		                                 ref Any L, ref  Any P, 
		                                 out UInt16 errorID, out UInt16 errorQ) 
		{
		    byte* delePtr = DELETE.GetIecString();
		
            errorID = 0;
            errorQ = 0;
            
            Int16 outLen; // new string length

            Int16 len, pos;

            // L and P arrive as ANY_INT and must fit into Int16 before any position arithmetic is
            // done. If either does not fit, error 23 is set.
            if (!FWUtils.CheckAnyIntLimited(ref L, out len)
                || !FWUtils.CheckAnyIntLimited(ref P, out pos)) {
                errorQ = (ushort)ErrorCodes.StrErrInvDTypeQualifier;
                errorID = (ushort)ErrorCodes.StrErrInvDTypeIdentifier;
            } else if ((outLen = (Int16) (IN.currentLength - len)) > DELETE.maximumLength) {
				errorQ = (ushort)ErrorCodes.StrErrOutputTooShortQualifier;
                errorID = (ushort)ErrorCodes.StrErrOutputTooShortIdentifier; // String overflow
            } else if (IN.currentLength < len + pos - 1) {
                errorQ = (ushort)ErrorCodes.StrErrInputTooShortQualifier;
                errorID = (ushort)ErrorCodes.StrErrInputTooShortIdentifier; // Array boundary exceeded
            } else if (pos <= 0) {
                errorQ = (ushort)ErrorCodes.StrErrInvParQualifier;
                errorID = (ushort)ErrorCodes.StrErrInvParIdentifier; // Illeagal index
            } else if (len < 0) {
                errorQ = (ushort)ErrorCodes.StrErrInvParQualifier;
                errorID = (ushort)ErrorCodes.StrErrInvParIdentifier; // Illeagal index                                
            } else {
                // copy in to out with the stuff deleted
                Delete (IN.GetIecString(), delePtr, len, pos, IN.currentLength, outLen);
                DELETE.currentLength = outLen;
            }
            
            // Every error path leaves DELETE as an empty, zero-terminated string, so the caller
            // never sees partial output.
            if (errorID != 0) {
                // no output string, out of mercy
                DELETE.currentLength = 0;
                *delePtr = 0;
            }
		}

        /// <summary>
        /// Positions are 1-based. Bytes before pos are kept, and the tail after pos+len-1 is moved
        /// down to pos-1.
        /// </summary>
        private unsafe static void Delete(byte* pInStr, byte* pOutStr,
                                          Int16  len,   Int16  pos,
                                          Int16  inStrLen, Int16  outStrLen) 
        {
            // When DELETE and IN are separate buffers, the prefix has to be copied too. When they
            // share a buffer, the prefix is already in place and only the overlapping tail is
            // moved.
            if (pOutStr != pInStr) {
                // just drop the substring into the output
                Helper.Copy(pOutStr, pInStr, (uint)(pos - 1));
                Helper.Copy(pOutStr + pos - 1, pInStr + pos + len - 1, 
                            (uint)(inStrLen - pos - len + 1));
            } else {
                // in-place copy
                FWUtils.MemCopy(pOutStr + pos - 1, pInStr + pos + len - 1,
                                (Int16)(inStrLen - pos - len + 1));
            }
            
            // The terminator is written at outStrLen, so the output stays zero-terminated at its
            // new length.
            pOutStr[outStrLen] = 0;
        }

        /// <summary>
        /// Generated code and marshaling of function void DELETE(ref IecStringEx DELETE, IecStringEx IN, ref DINT L, ref DINT P, out UInt16 errorID, out UInt16 errorQ)
        /// </summary>
        public static unsafe bool __Process_ENO(ref IecStringEx DELETE, [VAR_INPUT("STRING", true)] ref IecStringEx IN, [VAR_INPUT("DINT", true)] Int32 L, [VAR_INPUT("DINT", true)] Int32 P) 
        {   
            byte*  delePtr = DELETE.GetIecString();

            Int16 outLen; // new string length

            Int16 len, pos;

            bool retval = true;
            
            // The conversion result is ignored here. Out-of-range values are caught only by the
            // range checks below.
            FWUtils.CheckInt32Limited(L, out len);
            FWUtils.CheckInt32Limited(P, out pos);

            if ((outLen = (Int16) (IN.currentLength - len)) > DELETE.maximumLength) {
                retval = false;
            } else if (IN.currentLength < len + pos - 1) {
                retval = false;
            } else if ((pos <= 0) || (len < 0)) {
                retval = false;
            } else {
                // copy in to out with the stuff deleted
                Delete (IN.GetIecString(), delePtr, len, pos, IN.currentLength, outLen);
                DELETE.currentLength = outLen;
            }

            if (!retval) {
                // no output string, out of mercy
                DELETE.currentLength = 0;
                *delePtr = 0;
            }

            return retval;
        }


        /// <summary>
        /// Generated code and marshaling of function void DELETE(ref IecStringEx DELETE, IecStringEx IN, ref UDINT L, ref UDINT P, out UInt16 errorID, out UInt16 errorQ)
        /// </summary>
        public static unsafe bool __Process_ENO(ref IecStringEx DELETE, [VAR_INPUT("STRING", true)] ref IecStringEx IN, [VAR_INPUT("UDINT", true)] UInt32 L, [VAR_INPUT("UDINT", true)] UInt32 P) 
        {
            byte*  delePtr = DELETE.GetIecString();

            Int16 outLen; // new string length

            Int16 len, pos;
            
            bool retval = true;
            
            // UDINT inputs cannot be negative, so this overload has no len < 0 check.
            FWUtils.CheckUInt32Limited(L, out len);
            FWUtils.CheckUInt32Limited(P, out pos);

            if ((outLen = (Int16) (IN.currentLength - len)) > DELETE.maximumLength) {
                retval = false;
            } else if (IN.currentLength < len + pos - 1) {
                retval = false;
            } else if (pos <= 0) {
                retval = false;
            } else {
                // copy in to out with the stuff deleted
                Delete (IN.GetIecString(), delePtr, len, pos, IN.currentLength, outLen);
                DELETE.currentLength = outLen;
            }

            if (!retval) {
                // no output string, out of mercy
                DELETE.currentLength = 0;
                *delePtr = 0;
            }

            return retval;
        }

        /// <summary>
        /// Generated code and marshaling of function void DELETE(ref IecStringEx DELETE, IecStringEx IN, ref LINT L, ref LINT P, out UInt16 errorID, out UInt16 errorQ)
        /// </summary>
        public static unsafe bool __Process_ENO(ref IecStringEx DELETE, [VAR_INPUT("STRING", true)] ref IecStringEx IN, [VAR_INPUT("LINT", true)] Int64 L, [VAR_INPUT("LINT", true)] Int64 P) 
        {
            byte*  delePtr = DELETE.GetIecString();
            
            Int16 outLen; // new string length

            Int16 len, pos;

            bool retval = true;
            
            FWUtils.CheckInt64Limited(L, out len);
            FWUtils.CheckInt64Limited(P, out pos);

            if ((outLen = (Int16) (IN.currentLength - len)) > DELETE.maximumLength) {
                retval = false;
            } else if (IN.currentLength < (len + pos - 1)) {
                retval = false;
            } else if (pos <= 0) {
                retval = false;
            } else if (len < 0) {
                retval = false;
            } else  {
                // copy in to out with the stuff deleted
                Delete (IN.GetIecString(), delePtr, len, pos, IN.currentLength, outLen);
                DELETE.currentLength = outLen;
            }

            if (!retval) {
                // no output string, out of mercy
                DELETE.currentLength = 0;
                *delePtr = 0;
            }

            return retval;
        }
#endregion

    }
}
