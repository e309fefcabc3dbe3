/*
 * Extracts a substring: it copies L bytes of IN, starting at the 1-based position P, into the
 * output string. The Any-typed __Process and __Process_ENO both run the private checking routine.
 * That routine narrows L and P to short, validates them in a fixed order and, on success, calls
 * the byte-level copy; __Process then logs and aborts on error, while __Process_ENO just returns
 * false. Three more __Process_ENO overloads take DINT, UDINT or LINT arguments directly and repeat
 * the range checks without error codes. All of them share the same copy routine. A failure leaves
 * the output empty.
 */
namespace JalsaRix
{
	using Eclr;
	using Eclr.Pcos;
	using System.Iec61131Lib;
	[FUNCTION(VariableType.STRING)]
	public class MID
	{
		public static void __Process(ref IecStringEx MID, [VAR_INPUT(VariableType.STRING, true)] ref IecStringEx IN,
			[VAR_INPUT(VariableType.ANY_INT, true)] ref Any L, [VAR_INPUT(VariableType.ANY_INT, true)] ref Any P)
		{
			ushort ErrorId = 0;
			ushort ErrorQ = 0;
			Mid(ref MID, ref IN, ref L, ref P, out ErrorId, out ErrorQ);
			
			if (ErrorId != 0)
			{
				ErrorLog.SetError(ErrorQ, ErrorId, PcosDomain.GetHandle());
				PcosDomain.Abort((ushort)SystemEvents.ExcString);
			}
		}

		public static bool __Process_ENO(ref IecStringEx MID, [VAR_INPUT(VariableType.STRING, true)] ref IecStringEx IN,
			[VAR_INPUT(VariableType.ANY_INT, true)] ref Any L, [VAR_INPUT(VariableType.ANY_INT, true)] ref Any P)
		{
			ushort ErrorId = 0;
			ushort ErrorQ = 0;
			Mid(ref MID, ref IN, ref L, ref P, out ErrorId, out ErrorQ);
			// No logging or abort here; the caller sees failure only as ENO = false and an empty
			// output.
			return ErrorId == 0;
		}

		private static unsafe void Mid(ref IecStringEx MID, ref IecStringEx IN, ref Any L, ref Any P, out ushort errorID, out ushort errorQ)
		{
			byte* wMTSTR = MID.GetIecString();
			short posValue;
			short length;

			errorID = 0;
			errorQ = 0;
			// Both values must fit a short. If L fails, P is never converted because ||
			// short-circuits, and either failure reports an invalid data type.
			if (!FWUtils.CheckAnyIntLimited(ref L, out length)
				 || !FWUtils.CheckAnyIntLimited(ref P, out posValue))
			{
				errorQ = (ushort)ErrorCodes.StrErrInvDTypeQualifier;
				errorID = (ushort)ErrorCodes.StrErrInvDTypeIdentifier;
			}
			else
			{
				// The checks run in this order and the first one that fails sets the error. So P =
				// 0 with L = 7 on a 5-byte IN reports input too short (0 + 7 - 1 = 6 > 5) rather
				// than an invalid parameter.
				if (length > MID.maximumLength)
				{
					errorQ = (ushort)ErrorCodes.StrErrOutputTooShortQualifier;
					errorID = (ushort)ErrorCodes.StrErrOutputTooShortIdentifier;
				}
				else
				{
					// The last byte taken is at position P + L - 1, which must not pass the end of
					// IN. For IN = "HELLO" (length 5), P = 2 and L = 3 end at 4 and copy "ELL",
					// while P = 4 and L = 3 end at 6 and fail. The sum is computed in int, so two
					// shorts cannot overflow it.
					if (posValue + length - 1 > IN.currentLength)
					{
						errorQ = (ushort)ErrorCodes.StrErrInputTooShortQualifier;
						errorID = (ushort)ErrorCodes.StrErrInputTooShortIdentifier;
					}
					else
					{
						if (posValue <= 0)
						{
							errorQ = (ushort)ErrorCodes.StrErrInvParQualifier;
							errorID = (ushort)ErrorCodes.StrErrInvParIdentifier;
						}
						else
						{
							if (length < 0)
							{
								errorQ = (ushort)ErrorCodes.StrErrInvParQualifier;
								errorID = (ushort)ErrorCodes.StrErrInvParIdentifier;
							}
							else
							{
								byte* pInStr = IN.GetIecString();
								Mid(pInStr, wMTSTR, posValue, length);
								// The length is set only after the copy, which has already written
								// the terminator at index length.
								MID.currentLength = length;
							}
						}
					}
				}
			}
			// clear MID string when error occured
			if (errorID != 0)
			{
				MID.currentLength = 0;
				*wMTSTR = 0;
			}
		}

		/// <summary>
		/// Copies len bytes from the 1-based position pos and writes a zero at pOutStr[len], so the
		/// output buffer needs len + 1 bytes. No bounds are checked here; every caller validates
		/// pos and len first.
		/// </summary>
		private static unsafe void Mid(byte* pInStr, byte* pOutStr, short pos, short len)
		{
			// When output and input are the same buffer, the source range lies inside the
			// destination, and FWUtils.MemCopy is used instead of Helper.Copy.
			if (pOutStr != pInStr)
				Helper.Copy(pOutStr, (pInStr + pos) - 1, (uint)len);
			else
				FWUtils.MemCopy(pOutStr, (pInStr + pos) - 1, len);
			pOutStr[len] = 0;
		}

		#region  MID overloaded functions
		public static unsafe bool __Process_ENO(ref IecStringEx MID, [VAR_INPUT(VariableType.STRING, true)] ref IecStringEx IN,
			[VAR_INPUT(VariableType.DINT, true)] int L, [VAR_INPUT(VariableType.DINT, true)] int P)
		{
			// Unlike the Any-typed path, no error identifiers are produced: each failed check only
			// clears flag, and the values narrowed by CheckInt32Limited go straight into the same
			// checks.
			byte* wMTSTR = MID.GetIecString();
			bool flag = true;
			short posValue;
			short length;

			FWUtils.CheckInt32Limited(L, out length);
			FWUtils.CheckInt32Limited(P, out posValue);
			
			if (length > MID.maximumLength)
			{
				flag = false;
			}
			else
			{
				if ((posValue + length - 1) > IN.currentLength)
				{
					flag = false;
				}
				else
				{
					if (posValue <= 0)
					{
						flag = false;
					}
					else
					{
						if (length < 0)
						{
							flag = false;
						}
						else
						{
							byte* pInStr = IN.GetIecString();
							Mid(pInStr, wMTSTR, posValue, length);
							MID.currentLength = length;
						}
					}
				}
			}
			// clear MID string when error occured
			if (!flag)
			{
				// A zero length and a zero first byte leave an empty string, matching what the
				// Any-typed path leaves on error.
				MID.currentLength = 0;
				*wMTSTR = 0;
			}
			return flag;
		}

		public static unsafe bool __Process_ENO(ref IecStringEx MID, [VAR_INPUT(VariableType.STRING, true)] ref IecStringEx IN,
			[VAR_INPUT(VariableType.UDINT, true)] uint L, [VAR_INPUT(VariableType.UDINT, true)] uint P)
		{
			// Same flow as the DINT overload, with L and P narrowed to short by
			// CheckUInt32Limited.
			byte* wMTSTR = MID.GetIecString();
			bool flag = true;
			short posValue;
			short length;

			FWUtils.CheckUInt32Limited(L, out length);
			FWUtils.CheckUInt32Limited(P, out posValue);
			
			if (length > MID.maximumLength)
			{
				flag = false;
			}
			else
			{
				if ((posValue + length - 1) > IN.currentLength)
				{
					flag = false;
				}
				else
				{
					if (posValue <= 0)
					{
						flag = false;
					}
					else
					{
						byte* pInStr = IN.GetIecString();
						Mid(pInStr, wMTSTR, posValue, length);
						MID.currentLength = length;
					}
				}
			}
			// clear MID string when error occured
			if (!flag)
			{
				MID.currentLength = 0;
				*wMTSTR = 0;
			}
			return flag;
		}

		public static unsafe bool __Process_ENO(ref IecStringEx MID, [VAR_INPUT(VariableType.STRING, true)] ref IecStringEx IN,
			[VAR_INPUT(VariableType.LINT, true)] long L, [VAR_INPUT(VariableType.LINT, true)] long P)
		{
			// Same flow again, with the 64-bit inputs narrowed to short by CheckInt64Limited.
			byte* wMTSTR = MID.GetIecString();
			bool flag = true;
			short posValue;
			short length;

			FWUtils.CheckInt64Limited(L, out length);
			FWUtils.CheckInt64Limited(P, out posValue);
			
			if (length > MID.maximumLength)
			{
				flag = false;
			}
			else
			{
				if ((posValue + length - 1) > IN.currentLength)
				{
					flag = false;
				}
				else
				{
					if (posValue <= 0)
					{
						flag = false;
					}
					else
					{
						if (length < 0)
						{
							flag = false;
						}
						else
						{
							byte* pInStr = IN.GetIecString();
							Mid(pInStr, wMTSTR, posValue, length);
							MID.currentLength = length;
						}
					}
				}
			}
			// clear MID string when error occured
			if (!flag)
			{
				MID.currentLength = 0;
				*wMTSTR = 0;
			}
			return flag;
		}

		#endregion
	}
}
