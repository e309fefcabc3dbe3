/*
 * Transfers BUF_CNT bytes from BUFFER, starting at BUF_OFFS, into DST as 4-byte elements whenever
 * REQ rises. The bytes of each element are reversed when BUF_FORMAT and
 * Eclr.Helper.IsLittleEndian() are both true or both false. __Process validates everything before
 * touching DST, so a failed request leaves DST unchanged. lastVal keeps the outputs latched until
 * REQ drops.
 */
using System.Iec61131Lib;

namespace JalsaRix
{
	[FUNCTION_BLOCK]
	public class BUF_TO_REAL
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
				// Records the edge before any check, so an error is reported once rather than
				// retried on every call.
				lastVal = true;
				int sizeofType = 4;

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

				if (BUF_OFFS < 0 || BUFFER.nLength < (uint)(BUF_CNT + BUF_OFFS))
				{
					ERROR = true;
					DONE = false;
					STATUS = 2;
					return;
				}

				if (DST.nLength < (uint)BUF_CNT)
				{
					ERROR = true;
					DONE = false;
					STATUS = 3;
					return;
				}

				bool bswap = false;

				if ((Eclr.Helper.IsLittleEndian() && BUF_FORMAT == true) ||
					(!Eclr.Helper.IsLittleEndian() && BUF_FORMAT == false))
				{
					bswap = true;
				}

				// A count that is not a multiple of 4 would split an element, so it is rejected
				// with STATUS 5. For example, a count of 7 leaves 3 bytes over.
				if (BUF_CNT % sizeofType != 0)
				{
					ERROR = true;
					DONE = false;
					STATUS = 5;
					return;
				}

				byte* srcVal = (byte*)BUFFER.pValue;
				byte* dstVal = (byte*)DST.pValue;
				if (bswap)
				{
					int noOfCopy = BUF_CNT / sizeofType;
					for (int x = 0; x < noOfCopy; ++x)
					{
						for (int i = 0; i < sizeofType; ++i)
						{
							int tmp = x * sizeofType;
							// Each group of four is mirrored. With BUF_OFFS 4 and x 0, dstVal[0]
							// gets srcVal[7] and dstVal[3] gets srcVal[4].
							dstVal[tmp + i] = srcVal[BUF_OFFS + tmp + (sizeofType - 1 - i)];
						}
					}
				}
				else
				{
					for (int i = 0; i < BUF_CNT; ++i)
					{
						dstVal[i] = srcVal[BUF_OFFS + i];
					}
				}

				ERROR = false;
				DONE = true;
				STATUS = 0;

			}

			// This runs only when REQ has just fallen, and it resets all three outputs.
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
