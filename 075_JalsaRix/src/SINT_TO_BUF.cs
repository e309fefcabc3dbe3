/*
 * Copies BUF_CNT bytes from SRC into BUFFER at BUF_OFFS unchanged, once per rising edge of REQ.
 * The checks for null pointers, an identical start address and range come first, and any failure
 * sets ERROR and STATUS before a byte is written. The falling edge clears the outputs.
 */
using System;
using System.Iec61131Lib;
using Eclr;

namespace JalsaRix
{
	[FUNCTION_BLOCK]
	public class SINT_TO_BUF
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

		public SINT_TO_BUF()
		{
		}

		public void __Init() 
		{
		}

		public unsafe void __Process()
		{
			// Transfers an array smaller than 32 bit into buffer axv.
			if (REQ == true && lastVal != true)
			{
				// The edge is consumed before the checks, because their early returns skip the
				// final lastVal update.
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
				// BUF_OFFS 2 with BUF_CNT 5 needs BUFFER to hold at least 7 bytes.
				if (BUF_CNT < 0 || BUF_OFFS < 0 || BUFFER.nLength < (UInt32)(BUF_CNT + BUF_OFFS))
				{
					ERROR = true;
					DONE = false;
					STATUS = (short)Buf_Error.BUF_OUT_RNG;
					return;
				}
				// SRC must hold at least BUF_CNT bytes.
				if (SRC.nLength < (UInt32)(BUF_CNT))
				{
					ERROR = true;
					DONE = false;
					STATUS = (short)Buf_Error.BUF_INP_RNG;
					return;
				}
				byte* pSrc = (byte*)SRC.pValue;
				byte* pBuffer = (byte*)BUFFER.pValue;
				// A BUF_CNT of 0 copies nothing and still reports success.
				for (int i = 0; i < BUF_CNT; i++)
				{
					pBuffer[BUF_OFFS + i] = pSrc[i];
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
			//memorize last value
			lastVal = REQ;
		}
	}
}
