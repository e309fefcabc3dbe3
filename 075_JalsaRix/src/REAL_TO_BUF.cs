/*
 * Copies BUF_CNT bytes from SRC into BUFFER, starting at BUF_OFFS, once per rising edge of REQ.
 * The data is treated as 4-byte values whose byte order is reversed when host endianness and
 * BUF_FORMAT call for it. Null pointers, an identical start address, negative or oversized ranges
 * and counts that are not a multiple of 4 end the request with ERROR and a STATUS code before any
 * byte is written. The falling edge of REQ clears DONE, ERROR and STATUS, and lastVal carries REQ
 * between calls.
 */
using System;
using System.Iec61131Lib;
using Eclr;

namespace JalsaRix
{
	[FUNCTION_BLOCK]
	public class REAL_TO_BUF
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
		public Any SRC;
		[VAR_IN_OUT("ANY")]
		public Any BUFFER;

		public REAL_TO_BUF()
		{
		}

		public void __Init()
		{
		}

		public unsafe void __Process()
		{
			if (REQ == true && lastVal != true)
			{
				UInt16 iTypeLen = 4;
				// This is set before the checks because the early returns skip the final
				// assignment. Without it, a failed request would run again on every call while REQ
				// stays true.
				lastVal = REQ;
				if (SRC.pValue == null || BUFFER.pValue == null)
				{
					ERROR = true;
					DONE = false;
					STATUS = (short)Buf_Error.BUF_INP_PTR;
					return;
				}
				if (SRC.pValue == BUFFER.pValue)
				{
					ERROR = true;
					DONE = false;
					STATUS = (short)Buf_Error.BUF_INP_OVERLAP;
					return;
				}
				// Negative values are rejected first, so the sum cast to UInt32 is the end of the
				// written range. BUF_OFFS 8 with BUF_CNT 12 needs BUFFER to hold at least 20
				// bytes.
				if (BUF_CNT < 0 || BUF_OFFS < 0 || BUFFER.nLength < (UInt32)(BUF_CNT + BUF_OFFS))
				{
					ERROR = true;
					DONE = false;
					STATUS = (short)Buf_Error.BUF_OUT_RNG;
					return;
				}
				// SRC must supply every byte that is copied.
				if (SRC.nLength < (UInt32)(BUF_CNT))
				{
					ERROR = true;
					DONE = false;
					STATUS = (short)Buf_Error.BUF_INP_RNG;
					return;
				}

				// Default: Big endian
				bool bSwap = false;

				// wenn little endian und LO_HIGH oder big endian und not LO_HIGH
				if ((Helper.IsLittleEndian() && BUF_FORMAT == true) ||
						(!Helper.IsLittleEndian() && BUF_FORMAT == false))
				{ 
					// Bytes are swapped when the host is little endian and BUF_FORMAT is true, or
					// big endian and BUF_FORMAT is false.
					bSwap = true;
				}

				// Because this check comes after the range checks, their statuses win. BUF_CNT 6
				// leaves 2 bytes of a value and gives BUF_CNT_MISSING_DATA.
				if ((BUF_CNT % iTypeLen) != 0)
				{
					ERROR = true;
					DONE = false;
					STATUS = (short)Buf_Error.BUF_CNT_MISSING_DATA;
					return;
				}

				byte* pSrc = (byte*)SRC.pValue;
				byte* pBuffer = (byte*)BUFFER.pValue;
				if (bSwap == true)
				{
					int iLoopCnt = BUF_CNT / iTypeLen;
					for (int i = 0; i < iLoopCnt; i++)
					{
						for (int j = 0; j < iTypeLen; j++)
						{
							// jump to last byte of typelen segment
							int offset = i * iTypeLen;
							// Destination byte j of value i takes source byte 3-j. Source bytes
							// 0,1,2,3 land as 3,2,1,0.
							pBuffer[BUF_OFFS + offset + j] = pSrc[offset + (iTypeLen - 1 - j)];
						}
					}
				}
				else
				{
					for (int i = 0; i < BUF_CNT; i++)
					{
						pBuffer[BUF_OFFS + i] = pSrc[i];
					}
				}
				ERROR = false;
				DONE = true;
				STATUS = (short)Buf_Error.BUF_INFO_OK;
			}
			// On the falling edge, the result of the last request is cleared.
			if (REQ == false && lastVal == true)
			{
				DONE = false;
				ERROR = false;
				STATUS = (short)Buf_Error.BUF_INFO_OK;
			}

			// Stores REQ so that the next call can detect an edge.
			lastVal = REQ;
		}
	}
}
