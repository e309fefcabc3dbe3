/*
 * Returns the greater of two STRING inputs: FWUtils.StringCompare picks one, and its bytes are
 * copied into the output buffer. Both entry points share the private Max routine. __Process logs
 * any error and aborts the current domain with the string exception event, while __Process_ENO
 * reports failure only through a false return. On any error the output is left as an empty string.
 */
namespace JalsaRix
{
	using Eclr;
	using Eclr.Pcos;
	using System.Iec61131Lib;
	[FUNCTION(VariableType.STRING)]
	public class MAX_STRING
	{
		public static void __Process(ref IecStringEx MAX_STRING, [VAR_INPUT(VariableType.STRING, true)][NameVisible( false)] ref IecStringEx IN1, [VAR_INPUT(VariableType.STRING, true)][NameVisible( false)] ref IecStringEx IN2)
		{
			ushort ErrorId = 0;
			ushort ErrorQ = 0;
			Max(ref MAX_STRING, ref IN1, ref IN2, out ErrorId, out ErrorQ);
			if (ErrorId != 0)
			{
				// The qualifier and identifier pair from Max is logged against the current domain
				// handle before the domain is aborted.
				ErrorLog.SetError(ErrorQ, ErrorId, PcosDomain.GetHandle());
				PcosDomain.Abort((ushort)SystemEvents.ExcString);
			}
		}

		public static bool __Process_ENO(ref IecStringEx MAX_STRING, [VAR_INPUT(VariableType.STRING, true)][NameVisible( false)] ref IecStringEx IN1, [VAR_INPUT(VariableType.STRING, true)][NameVisible( false)] ref IecStringEx IN2)
		{
			ushort ErrorId = 0;
			ushort ErrorQ = 0;
			Max(ref MAX_STRING, ref IN1, ref IN2, out ErrorId, out ErrorQ);
			return ErrorId == 0;
		}

		private static unsafe void Max(ref IecStringEx MAX_STRING, ref IecStringEx IN1, ref IecStringEx IN2, out ushort errorID, out ushort errorQ)
		{
			byte* wMTSTR = MAX_STRING.GetIecString();
			byte* wIN1 = IN1.GetIecString();
			byte* wIN2 = IN2.GetIecString();
			int result;
			errorID = 0;
			errorQ = 0;
			// A positive result selects IN1; zero or a negative result selects IN2, so two equal
			// strings copy IN2.
			result = FWUtils.StringCompare(wIN1, wIN2);
			if (result > 0)
			{
				// The output needs room for currentLength bytes plus the zero written after them.
				// Copying a 10-byte IN1 therefore requires maximumLength >= 10 and writes the
				// terminator at index 10.
				if (IN1.currentLength > MAX_STRING.maximumLength)
				{
					errorQ = (ushort)ErrorCodes.StrErrOutputTooShortQualifier;
					errorID = (ushort)ErrorCodes.StrErrOutputTooShortIdentifier;
				}
				else
				{
					if (IN1.currentLength < 0)
					{
						errorQ = (ushort)ErrorCodes.StrErrInputTooShortQualifier;
						errorID = (ushort)ErrorCodes.StrErrInputTooShortIdentifier;
					}
					else
					{
						// move string
						MAX_STRING.currentLength = IN1.currentLength;
						Helper.Copy(wMTSTR, wIN1, (uint)IN1.currentLength);
						wMTSTR[IN1.currentLength] = 0;
					}
				}
			}
			else
			{
				if (IN2.currentLength > MAX_STRING.maximumLength)
				{
					errorQ = (ushort)ErrorCodes.StrErrOutputTooShortQualifier;
					errorID = (ushort)ErrorCodes.StrErrOutputTooShortIdentifier;
				}
				else
				{
					if (IN2.currentLength < 0)
					{
						errorQ = (ushort)ErrorCodes.StrErrInputTooShortQualifier;
						errorID = (ushort)ErrorCodes.StrErrInputTooShortIdentifier;
					}
					else
					{
						// move string
						MAX_STRING.currentLength = IN2.currentLength;
						Helper.Copy(wMTSTR, wIN2, (uint)IN2.currentLength);
						wMTSTR[IN2.currentLength] = 0;
					}
				}
			}
			// clear MAX_STRING string when error occured
			if (errorID != 0)
			{
				// Resetting both the length field and the first byte keeps the two consistent
				// after a failed selection.
				MAX_STRING.currentLength = 0;
				*wMTSTR = 0;
			}
		}
	}
}
