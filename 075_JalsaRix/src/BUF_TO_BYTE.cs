/*
 * Copies BUF_CNT bytes from BUFFER, starting at BUF_OFFS, into DST on each rising edge of REQ. No
 * bytes are reordered. __Process checks the pointers and sizes first and reports a failure through
 * ERROR and a nonzero STATUS. lastVal carries REQ between calls, so the outputs stay latched until
 * REQ drops.
 */
using System.Iec61131Lib;

namespace JalsaRix
{
	[FUNCTION_BLOCK]
	public class BUF_TO_BYTE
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
				// This is set before the checks because an early return skips the assignment at
				// the end. Without it, a failed request would run again on every call while REQ
				// stays true.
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

				// A negative sum cast to uint becomes a very large number, so the check fails. For
				// example, a 10-byte BUFFER with offset 4 passes with count 6 and gives STATUS 2
				// with count 7.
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

				byte* srcVal = (byte*)BUFFER.pValue;
				byte* dstVal = (byte*)DST.pValue;
				for (int i = 0; i < BUF_CNT; ++i)
				{
					dstVal[i] = srcVal[BUF_OFFS + i];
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
