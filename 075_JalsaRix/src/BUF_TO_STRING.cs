/*
 * Copies BUF_CNT characters from BUFFER at BUF_OFFS into the IEC string DST on each rising edge of
 * REQ. It then writes a zero terminator and sets DST's currentLength. __Process runs the shared
 * pointer and size checks and then the string-specific ones. It chooses a raw byte copy or a
 * string-to-string copy depending on whether BUFFER is itself an IEC string. lastVal holds REQ
 * between calls.
 */
using System;
using System.Iec61131Lib;

namespace JalsaRix
{
	[FUNCTION_BLOCK]
	public class BUF_TO_STRING
	{
		[VAR_INPUT("BOOL")]
		public bool REQ;

		[VAR_INPUT("BOOL")]
		public bool BUF_FORMAT;

		[VAR_INPUT("DINT")]
		public int BUF_OFFS;

		[VAR_INPUT("DINT")]
		public int BUF_CNT;

		public bool lastVal;

		[VAR_OUTPUT("BOOL")]
		public bool DONE;

		[VAR_OUTPUT("BOOL")]
		public bool ERROR;

		[VAR_OUTPUT("INT")]
		public short STATUS;

		[VAR_IN_OUT("ANY")]
		public Any BUFFER;

		[VAR_IN_OUT("ANY")]
		public Any DST;



		public void __Init()
		{
		}

		public unsafe void __Process()
		{
			if (REQ && !lastVal)
			{
				lastVal = true;
				if (BUFFER.pValue == null ||
					DST.pValue == null)
				{
					ERROR = true;
					DONE = false;
					STATUS = 1;
					return;
				}

				if (BUFFER.pValue == DST.pValue)
				{
					ERROR = true;
					DONE = false;
					STATUS = 11;
					return;
				}

				if (BUF_OFFS < 0 || BUFFER.nLength < (uint)(BUF_CNT + BUF_OFFS)) // Make sure the buffer is large enough
				{
					ERROR = true;
					DONE = false;
					STATUS = 2;
					return;
				}

				if (DST.nLength < (uint)BUF_CNT) // Make sure DST is large enough for characters, does not include termination char
				{
					ERROR = true;
					DONE = false;
					STATUS = 3;
					return;
				}

				// This guards the later casts of BUF_CNT to short for currentLength and copyCnt.
				if (BUF_CNT > Int16.MaxValue) // Lenght cant be bigger than 32767
				{
					ERROR = true;
					DONE = false;
					STATUS = 10;
					return;
				}

                if (!Eclr.Pcos.TypeInfo.IsIecString(DST.pRuntimeTypeHandle))
				{
					ERROR = true;
					DONE = false;
					STATUS = 8;
					return;
				}

				IecStringEx* iecDST = (IecStringEx*)DST.pValue;
				// Together with the terminator written at dstVal[BUF_CNT], this keeps the
				// terminator index no greater than maximumLength.
				if (BUF_CNT > iecDST->maximumLength)
				{
					ERROR = true;
					DONE = false;
					STATUS = 7;
					return;
				}

                if (!Eclr.Pcos.TypeInfo.IsIecString(BUFFER.pRuntimeTypeHandle))
				{
					byte* srcVal = (byte*)BUFFER.pValue;
					byte* dstVal = iecDST->GetIecString();
					for (int i = 0; i < BUF_CNT; ++i)
					{
						dstVal[i] = srcVal[BUF_OFFS + i];
					}

					dstVal[BUF_CNT] = 0; 

					iecDST->currentLength = (short)BUF_CNT;
				}
				else
				{
					IecStringEx* iecSRC = (IecStringEx*)BUFFER.pValue;

					// Only a zero offset is accepted here, so srcVal[BUF_OFFS + i] below always
					// reads from the start of the source text.
					if (BUF_OFFS != 0)
					{
						ERROR = true;
						DONE = false;
						STATUS = 9;
						return;
					}

					short copyCnt;

					// The copy never takes more than the source holds. With BUF_CNT 10 and a
					// source currentLength of 4, four characters are copied and DST's length
					// becomes 4.
					if (BUF_CNT > iecSRC->currentLength)
					{
						copyCnt = iecSRC->currentLength;
					}
					else
					{
						copyCnt = (short)BUF_CNT;
					}
					
					byte* srcVal = iecSRC->GetIecString();
					byte* dstVal = iecDST->GetIecString();
					for (int i = 0; i < copyCnt; ++i)
					{
						dstVal[i] = srcVal[BUF_OFFS + i];
					}

					dstVal[copyCnt] = 0;

					iecDST->currentLength = copyCnt;
				}

				ERROR = false;
				DONE = true;
				STATUS = 0;
			}

			if (!REQ && lastVal)
			{
				DONE = false;
				ERROR = false;
				STATUS = 0;
			}
			lastVal = REQ;
		}
	}
}
