/*
 * Blocks here copy a run of bytes between a BUFFER and a typed variable when REQ rises, check
 * pointers, ranges and element size, and report the result through DONE, ERROR and STATUS. The
 * multi-byte variants reverse the bytes of each element when BUF_FORMAT equals the platform's
 * little-endian flag. Each of these blocks keeps REQ's previous value in lastVal, so one request
 * copies once and a falling edge clears the outputs. A shared helper fills or moves bytes through
 * Any descriptors for MEMORY_COPY and MEMORY_SET. Small functions read and write 64-bit values by
 * symbol name through the runtime, and others clear the error log, abort with a fixed code, or
 * restart the process cold or hot.
 */
namespace JalsaRix
{
	using System.Iec61131Lib;
	/// <summary>
	/// Copies BUF_CNT bytes from BUFFER, starting at BUF_OFFS, into the start of DST without
	/// reordering them, once per rising edge of REQ.
	/// </summary>
	[FUNCTION_BLOCK]
	public class BUF_TO_USINT
	{
		[VAR_INPUT("BOOL")]
		public bool REQ;
		[VAR_INPUT("BOOL")]
		public bool BUF_FORMAT;
		[VAR_INPUT("DINT")]
		public int BUF_OFFS;
		[VAR_INPUT("DINT")]
		public int BUF_CNT;
		/// <summary>
		/// REQ as seen on the previous call. Comparing REQ with it gives the rising edge that
		/// starts a copy and the falling edge that clears the outputs.
		/// </summary>
		public bool lastVal;
		[VAR_OUTPUT("BOOL")]
		public bool DONE;
		[VAR_OUTPUT("BOOL")]
		public bool ERROR;
		[VAR_OUTPUT("INT")]
		public short STATUS;
		/// <summary>
		/// Only the data pointer pValue and the byte length nLength of the descriptor are used.
		/// </summary>
		[VAR_IN_OUT("ANY")]
		public Any BUFFER;
		[VAR_IN_OUT("ANY")]
		public Any DST;
		public void __Init()
		{
		}
		public unsafe void __Process()
		{
			// Work is done only on the call where REQ has just turned true. While REQ stays true,
			// later calls skip this block, so DONE and STATUS keep the result of that one copy.
			if ((this.REQ && (! this.lastVal)))
			{
				// Recorded here because every error branch returns before the update at the end.
				// Without it the next call would see another rising edge and retry the request on
				// every cycle.
				this.lastVal = this.REQ;
				// A descriptor without a data pointer fails first with 1, before anything else is
				// checked.
				if (((this.BUFFER.pValue == null) || (this.DST.pValue == null)))
				{
					this.ERROR = true;
					this.DONE = false;
					this.STATUS = 1;
					return;
				}
				else
				{
					// Only start addresses are compared, so passing the same variable as BUFFER
					// and DST is rejected with 11.
					if ((this.BUFFER.pValue == this.DST.pValue))
					{
						this.ERROR = true;
						this.DONE = false;
						this.STATUS = 11;
						return;
					}
					else
					{
						// Rejects a negative offset or count, then requires the window BUF_OFFS to
						// BUF_OFFS+BUF_CNT-1 to lie inside BUFFER. With nLength 10 and BUF_OFFS 6,
						// a BUF_CNT of 4 needs exactly 10 bytes and passes, while a BUF_CNT of 5
						// fails with 2.
						if (((this.BUF_OFFS < 0) || (this.BUF_CNT < 0) || (this.BUFFER.nLength < ((uint)((this.BUF_CNT + this.BUF_OFFS))))))
						{
							this.ERROR = true;
							this.DONE = false;
							this.STATUS = 2;
							return;
						}
						else
						{
							// DST must hold BUF_CNT bytes. A BUF_CNT of 0 passes every check,
							// copies nothing and still reports DONE.
							if ((this.DST.nLength < ((uint)(this.BUF_CNT))))
							{
								this.ERROR = true;
								this.DONE = false;
								this.STATUS = 3;
								return;
							}
							else
							{
								byte* pBuffer = ((byte*)(this.BUFFER.pValue));
								byte* pDst = ((byte*)(this.DST.pValue));
								// Byte i of DST takes byte BUF_OFFS+i of BUFFER, so the order is
								// kept; bytes of DST past BUF_CNT are left as they were.
								for (int i = 0; (i < this.BUF_CNT); i++)
								{
									pDst[i] = pBuffer[(this.BUF_OFFS + i)];
								}
								this.ERROR = false;
								this.DONE = true;
								this.STATUS = 0;
							}
						}
					}
				}
			}
			// On a falling edge the outputs are reset, also after a request that failed and
			// returned early, because lastVal is set as the request starts.
			if (((! this.REQ) && this.lastVal))
			{
				this.DONE = false;
				this.ERROR = false;
				this.STATUS = 0;
			}
			// Stored on every call that reaches this point, which covers a successful copy and
			// every cycle without a new request.
			this.lastVal = this.REQ;
		}
	}
}
namespace JalsaRix
{
	using Eclr;
	using System.Iec61131Lib;
	/// <summary>
	/// Same request handling as the byte copy, but the bytes are treated as 2-byte words. BUF_CNT
	/// must be a multiple of 2, and the two bytes of each word may be swapped depending on
	/// BUF_FORMAT.
	/// </summary>
	[FUNCTION_BLOCK]
	public class BUF_TO_WORD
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
			if ((this.REQ && (! this.lastVal)))
			{
				this.lastVal = this.REQ;
				// Element size in bytes, used both for the multiple check and for the swap loop.
				int WORDLENGTH = 2;
				if (((this.BUFFER.pValue == null) || (this.DST.pValue == null)))
				{
					this.ERROR = true;
					this.DONE = false;
					this.STATUS = 1;
					return;
				}
				else
				{
					if ((this.BUFFER.pValue == this.DST.pValue))
					{
						this.ERROR = true;
						this.DONE = false;
						this.STATUS = 11;
						return;
					}
					else
					{
						if (((this.BUF_OFFS < 0) || (this.BUF_CNT < 0) || (this.BUFFER.nLength < ((uint)((this.BUF_CNT + this.BUF_OFFS))))))
						{
							this.ERROR = true;
							this.DONE = false;
							this.STATUS = 2;
							return;
						}
						else
						{
							if ((this.DST.nLength < ((uint)(this.BUF_CNT))))
							{
								this.ERROR = true;
								this.DONE = false;
								this.STATUS = 3;
								return;
							}
							else
							{
								bool bByteOrder = false;
								// A swap is chosen when BUF_FORMAT equals the platform's
								// little-endian flag: little-endian with BUF_FORMAT true, or
								// big-endian with BUF_FORMAT false. In the other two cases the
								// bytes are copied as they lie.
								if (((Helper.IsLittleEndian() && this.BUF_FORMAT) || ((! Helper.IsLittleEndian()) && (! this.BUF_FORMAT))))
								{
									bByteOrder = true;
								}
								// Checked after the range checks, so a count that is both out of
								// range and odd reports 2 or 3, not 5. An in-range BUF_CNT of 3
								// reports 5.
								if (((this.BUF_CNT % WORDLENGTH) != 0))
								{
									this.ERROR = true;
									this.DONE = false;
									this.STATUS = 5;
									return;
								}
								else
								{
									byte* pBuffer = ((byte*)(this.BUFFER.pValue));
									byte* pDst = ((byte*)(this.DST.pValue));
									if (bByteOrder)
									{
										// With BUF_OFFS 10 and BUF_CNT 4 there are 2 words, and
										// DST receives BUFFER bytes 11, 10, 13 and 12 in that
										// order.
										int nWordCnt = (this.BUF_CNT / WORDLENGTH);
										for (int i = 0; (i < nWordCnt); i++)
										{
											for (int j = 0; (j < WORDLENGTH); j++)
											{
												int nOffs;
												nOffs = (i * WORDLENGTH);
												// The source index counts down within each word: j 0
												// reads the word's last byte and j 1 its first.
												pDst[(nOffs + j)] = pBuffer[(this.BUF_OFFS + (nOffs + ((WORDLENGTH - 1) - j)))];
											}
										}
									}
									else
									{
										// Without a swap the copy is byte for byte, as in the
										// single-byte block.
										for (int i = 0; (i < this.BUF_CNT); i++)
										{
											pDst[i] = pBuffer[(this.BUF_OFFS + i)];
										}
									}
									this.ERROR = false;
									this.DONE = true;
									this.STATUS = 0;
								}
							}
						}
					}
				}
			}
			if (((! this.REQ) && this.lastVal))
			{
				this.DONE = false;
				this.ERROR = false;
				this.STATUS = 0;
			}
			this.lastVal = this.REQ;
		}
	}
}
namespace JalsaRix
{
	using System.Iec61131Lib;
	/// <summary>
	/// Works in the other direction from the byte copy: BUF_CNT bytes from the start of SRC are
	/// written into BUFFER at BUF_OFFS, once per rising edge of REQ.
	/// </summary>
	[FUNCTION_BLOCK]
	public class BYTE_TO_BUF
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
		public void __Init()
		{
		}
		public unsafe void __Process()
		{
			if ((this.REQ && (! this.lastVal)))
			{
				this.lastVal = this.REQ;
				if (((this.SRC.pValue == null) || (this.BUFFER.pValue == null)))
				{
					this.ERROR = true;
					this.DONE = false;
					this.STATUS = 1;
					return;
				}
				else
				{
					if ((this.SRC.pValue == this.BUFFER.pValue))
					{
						this.ERROR = true;
						this.DONE = false;
						this.STATUS = 11;
						return;
					}
					else
					{
						// Here an out-of-range BUFFER window reports 3 and a short SRC reports 2.
						// Across these blocks, 2 marks the side being read and 3 the side being
						// written.
						if (((this.BUF_OFFS < 0) || (this.BUF_CNT < 0) || (this.BUFFER.nLength < ((uint)((this.BUF_CNT + this.BUF_OFFS))))))
						{
							this.ERROR = true;
							this.DONE = false;
							this.STATUS = 3;
							return;
						}
						else
						{
							if ((this.SRC.nLength < ((uint)(this.BUF_CNT))))
							{
								this.ERROR = true;
								this.DONE = false;
								this.STATUS = 2;
								return;
							}
							else
							{
								byte* pSrc = ((byte*)(this.SRC.pValue));
								byte* pBuffer = ((byte*)(this.BUFFER.pValue));
								for (int i = 0; (i < this.BUF_CNT); i++)
								{
									// SRC byte i lands at BUFFER index BUF_OFFS+i. Bytes of BUFFER
									// outside the window keep their old contents.
									pBuffer[(this.BUF_OFFS + i)] = pSrc[i];
								}
								this.ERROR = false;
								this.DONE = true;
								this.STATUS = 0;
							}
						}
					}
				}
			}
			if (((! this.REQ) && this.lastVal))
			{
				this.DONE = false;
				this.ERROR = false;
				this.STATUS = 0;
			}
			this.lastVal = this.REQ;
		}
	}
}
namespace JalsaRix
{
	using Eclr;
	using System;
	using System.Iec61131Lib;
	/// <summary>
	/// Clears the runtime error log once when Execute rises, and holds Done true until Execute
	/// falls.
	/// </summary>
	[FUNCTION_BLOCK]
	public class CLR_ERROR_CATALOG
	{
		[VAR_INPUT("BOOL")]
		public bool Execute;
		[VAR_OUTPUT("BOOL")]
		public bool Done;
		/// <summary>
		/// Previous value of Execute. Unlike the REQ blocks, any change is acted on, so the falling
		/// edge is what clears Done.
		/// </summary>
		private bool bLastExecute;
		public void __Init()
		{
		}
		public void __Process()
		{
			if ((this.Execute != this.bLastExecute))
			{
				this.bLastExecute = this.Execute;
				if (this.Execute)
				{
					// Called only on the call where Execute changes to true, so holding Execute
					// high clears the log just once.
					ErrorLog.ClearErrorLog();
					this.Done = true;
				}
				else
				{
					this.Done = false;
				}
			}
		}
	}
}
namespace JalsaRix
{
	using System;
	using Eclr.Pcos;
	using System.Iec61131Lib;
	/// <summary>
	/// Each call with EN true passes the fixed code 9 to PcosDomain.Abort. Nothing happens while EN
	/// is false.
	/// </summary>
	[FUNCTION_BLOCK]
	[NotSupported]
	public class CLR_OUT
	{
		[VAR_INPUT("BOOL")]
		public bool EN;
		public void __Init()
		{
		}
		public void __Process()
		{
			if (this.EN)
			{
				PcosDomain.Abort(9);
			}
		}
	}
}
namespace JalsaRix
{
	using System;
	using Eclr.Pcos;
	using System.Iec61131Lib;
	/// <summary>
	/// Asks the runtime for a cold-start restart of the process when COND is true. It returns COND
	/// unchanged, so the result mirrors the input whether or not a restart was requested.
	/// </summary>
	[FUNCTION("BOOL")]
	public class COLD_RESTART
	{
		public static bool __Process([VAR_INPUT("BOOL")] bool COND)
		{
			if (COND)
			{
				Resource.RestartProcess(ProgramStartMode.ColdStart);
			}
			return COND;
		}
	}
}
namespace JalsaRix
{
	using System;
	using Eclr.Pcos;
	using System.Iec61131Lib;
	/// <summary>
	/// Works like the cold-restart function but passes HotStart as the restart mode.
	/// </summary>
	[FUNCTION("BOOL")]
	public class CONTINUE
	{
		public static bool __Process([VAR_INPUT("BOOL")] bool COND)
		{
			if (COND)
			{
				Resource.RestartProcess(ProgramStartMode.HotStart);
			}
			return COND;
		}
	}
}
namespace JalsaRix
{
	using Eclr;
	using System;
	using System.Iec61131Lib;
	/// <summary>
	/// 8-byte variant of the word conversion. BUF_CNT must be a multiple of 8, and each 8-byte
	/// group is reversed as a whole when the byte-order condition holds.
	/// </summary>
	[FUNCTION_BLOCK]
	public class BUF_TO_LINT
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
			if ((this.REQ && (! this.lastVal)))
			{
				this.lastVal = this.REQ;
				int LINTLENGTH = 8;
				if (((this.BUFFER.pValue == null) || (this.DST.pValue == null)))
				{
					this.ERROR = true;
					this.DONE = false;
					this.STATUS = 1;
					return;
				}
				else
				{
					if ((this.BUFFER.pValue == this.DST.pValue))
					{
						this.ERROR = true;
						this.DONE = false;
						this.STATUS = 11;
						return;
					}
					else
					{
						if (((this.BUF_OFFS < 0) || (this.BUF_CNT < 0) || (this.BUFFER.nLength < ((uint)((this.BUF_CNT + this.BUF_OFFS))))))
						{
							this.ERROR = true;
							this.DONE = false;
							this.STATUS = 2;
							return;
						}
						else
						{
							if ((this.DST.nLength < ((uint)(this.BUF_CNT))))
							{
								this.ERROR = true;
								this.DONE = false;
								this.STATUS = 3;
								return;
							}
							else
							{
								bool bByteOrder = false;
								if (((Helper.IsLittleEndian() && this.BUF_FORMAT) || ((! Helper.IsLittleEndian()) && (! this.BUF_FORMAT))))
								{
									bByteOrder = true;
								}
								// A BUF_CNT of 16 gives two elements, while 12 fails with 5.
								if (((this.BUF_CNT % LINTLENGTH) != 0))
								{
									this.ERROR = true;
									this.DONE = false;
									this.STATUS = 5;
									return;
								}
								else
								{
									byte* pBuffer = ((byte*)(this.BUFFER.pValue));
									byte* pDst = ((byte*)(this.DST.pValue));
									if (bByteOrder)
									{
										int nLintCnt = (this.BUF_CNT / LINTLENGTH);
										for (int i = 0; (i < nLintCnt); i++)
										{
											for (int j = 0; (j < LINTLENGTH); j++)
											{
												int nOffs;
												nOffs = (i * LINTLENGTH);
												// For element i, DST bytes i*8 to i*8+7 come from
												// BUFFER offsets BUF_OFFS+i*8+7 down to
												// BUF_OFFS+i*8. With BUF_OFFS 0, DST byte 0 is
												// BUFFER byte 7 and DST byte 8 is BUFFER byte 15.
												pDst[(nOffs + j)] = pBuffer[(this.BUF_OFFS + (nOffs + ((LINTLENGTH - 1) - j)))];
											}
										}
									}
									else
									{
										for (int i = 0; (i < this.BUF_CNT); i++)
										{
											pDst[i] = pBuffer[(this.BUF_OFFS + i)];
										}
									}
									this.ERROR = false;
									this.DONE = true;
									this.STATUS = 0;
								}
							}
						}
					}
				}
			}
			if (((! this.REQ) && this.lastVal))
			{
				this.DONE = false;
				this.ERROR = false;
				this.STATUS = 0;
			}
			this.lastVal = this.REQ;
		}
	}
}
namespace JalsaRix
{
	using Eclr;
	using System;
	using System.Iec61131Lib;
	/// <summary>
	/// Follows the same steps as the 8-byte integer conversion, with the element size named for
	/// LWORD. Only the 8-byte width affects the copy.
	/// </summary>
	[FUNCTION_BLOCK]
	public class BUF_TO_LWORD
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
			if ((this.REQ && (! this.lastVal)))
			{
				this.lastVal = this.REQ;
				int LWORDLENGTH = 8;
				if (((this.BUFFER.pValue == null) || (this.DST.pValue == null)))
				{
					this.ERROR = true;
					this.DONE = false;
					this.STATUS = 1;
					return;
				}
				else
				{
					if ((this.BUFFER.pValue == this.DST.pValue))
					{
						this.ERROR = true;
						this.DONE = false;
						this.STATUS = 11;
						return;
					}
					else
					{
						if (((this.BUF_OFFS < 0) || (this.BUF_CNT < 0) || (this.BUFFER.nLength < ((uint)((this.BUF_CNT + this.BUF_OFFS))))))
						{
							this.ERROR = true;
							this.DONE = false;
							this.STATUS = 2;
							return;
						}
						else
						{
							if ((this.DST.nLength < ((uint)(this.BUF_CNT))))
							{
								this.ERROR = true;
								this.DONE = false;
								this.STATUS = 3;
								return;
							}
							else
							{
								bool bByteOrder = false;
								if (((Helper.IsLittleEndian() && this.BUF_FORMAT) || ((! Helper.IsLittleEndian()) && (! this.BUF_FORMAT))))
								{
									bByteOrder = true;
								}
								if (((this.BUF_CNT % LWORDLENGTH) != 0))
								{
									this.ERROR = true;
									this.DONE = false;
									this.STATUS = 5;
									return;
								}
								else
								{
									byte* pBuffer = ((byte*)(this.BUFFER.pValue));
									byte* pDst = ((byte*)(this.DST.pValue));
									if (bByteOrder)
									{
										int nLwordCnt = (this.BUF_CNT / LWORDLENGTH);
										for (int i = 0; (i < nLwordCnt); i++)
										{
											for (int j = 0; (j < LWORDLENGTH); j++)
											{
												int nOffs;
												nOffs = (i * LWORDLENGTH);
												pDst[(nOffs + j)] = pBuffer[(this.BUF_OFFS + (nOffs + ((LWORDLENGTH - 1) - j)))];
											}
										}
									}
									else
									{
										for (int i = 0; (i < this.BUF_CNT); i++)
										{
											pDst[i] = pBuffer[(this.BUF_OFFS + i)];
										}
									}
									this.ERROR = false;
									this.DONE = true;
									this.STATUS = 0;
								}
							}
						}
					}
				}
			}
			if (((! this.REQ) && this.lastVal))
			{
				this.DONE = false;
				this.ERROR = false;
				this.STATUS = 0;
			}
			this.lastVal = this.REQ;
		}
	}
}
namespace JalsaRix
{
	using Eclr;
	using System;
	using System.Iec61131Lib;
	/// <summary>
	/// Performs the same 8-byte reversing copy for LREAL targets. The bytes are moved without being
	/// read as a floating-point value, so any bit pattern in BUFFER reaches DST as it is.
	/// </summary>
	[FUNCTION_BLOCK]
	public class BUF_TO_LREAL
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
			if ((this.REQ && (! this.lastVal)))
			{
				this.lastVal = this.REQ;
				int LREALLENGTH = 8;
				if (((this.BUFFER.pValue == null) || (this.DST.pValue == null)))
				{
					this.ERROR = true;
					this.DONE = false;
					this.STATUS = 1;
					return;
				}
				else
				{
					if ((this.BUFFER.pValue == this.DST.pValue))
					{
						this.ERROR = true;
						this.DONE = false;
						this.STATUS = 11;
						return;
					}
					else
					{
						if (((this.BUF_OFFS < 0) || (this.BUF_CNT < 0) || (this.BUFFER.nLength < ((uint)((this.BUF_CNT + this.BUF_OFFS))))))
						{
							this.ERROR = true;
							this.DONE = false;
							this.STATUS = 2;
							return;
						}
						else
						{
							if ((this.DST.nLength < ((uint)(this.BUF_CNT))))
							{
								this.ERROR = true;
								this.DONE = false;
								this.STATUS = 3;
								return;
							}
							else
							{
								bool bByteOrder = false;
								if (((Helper.IsLittleEndian() && this.BUF_FORMAT) || ((! Helper.IsLittleEndian()) && (! this.BUF_FORMAT))))
								{
									bByteOrder = true;
								}
								if (((this.BUF_CNT % LREALLENGTH) != 0))
								{
									this.ERROR = true;
									this.DONE = false;
									this.STATUS = 5;
									return;
								}
								else
								{
									byte* pBuffer = ((byte*)(this.BUFFER.pValue));
									byte* pDst = ((byte*)(this.DST.pValue));
									if (bByteOrder)
									{
										int nLrealCnt = (this.BUF_CNT / LREALLENGTH);
										for (int i = 0; (i < nLrealCnt); i++)
										{
											for (int j = 0; (j < LREALLENGTH); j++)
											{
												int nOffs;
												nOffs = (i * LREALLENGTH);
												pDst[(nOffs + j)] = pBuffer[(this.BUF_OFFS + (nOffs + ((LREALLENGTH - 1) - j)))];
											}
										}
									}
									else
									{
										for (int i = 0; (i < this.BUF_CNT); i++)
										{
											pDst[i] = pBuffer[(this.BUF_OFFS + i)];
										}
									}
									this.ERROR = false;
									this.DONE = true;
									this.STATUS = 0;
								}
							}
						}
					}
				}
			}
			if (((! this.REQ) && this.lastVal))
			{
				this.DONE = false;
				this.ERROR = false;
				this.STATUS = 0;
			}
			this.lastVal = this.REQ;
		}
	}
}
namespace JalsaRix
{
	using Eclr;
	using System;
	using System.Iec61131Lib;
	/// <summary>
	/// Performs the same 8-byte copy for ULINT targets. Its code matches the LINT and LWORD blocks,
	/// so the signedness of DST makes no difference to the bytes written.
	/// </summary>
	[FUNCTION_BLOCK]
	public class BUF_TO_ULINT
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
			if ((this.REQ && (! this.lastVal)))
			{
				this.lastVal = this.REQ;
				int ULINTLENGTH = 8;
				if (((this.BUFFER.pValue == null) || (this.DST.pValue == null)))
				{
					this.ERROR = true;
					this.DONE = false;
					this.STATUS = 1;
					return;
				}
				else
				{
					if ((this.BUFFER.pValue == this.DST.pValue))
					{
						this.ERROR = true;
						this.DONE = false;
						this.STATUS = 11;
						return;
					}
					else
					{
						if (((this.BUF_OFFS < 0) || (this.BUF_CNT < 0) || (this.BUFFER.nLength < ((uint)((this.BUF_CNT + this.BUF_OFFS))))))
						{
							this.ERROR = true;
							this.DONE = false;
							this.STATUS = 2;
							return;
						}
						else
						{
							if ((this.DST.nLength < ((uint)(this.BUF_CNT))))
							{
								this.ERROR = true;
								this.DONE = false;
								this.STATUS = 3;
								return;
							}
							else
							{
								bool bByteOrder = false;
								if (((Helper.IsLittleEndian() && this.BUF_FORMAT) || ((! Helper.IsLittleEndian()) && (! this.BUF_FORMAT))))
								{
									bByteOrder = true;
								}
								if (((this.BUF_CNT % ULINTLENGTH) != 0))
								{
									this.ERROR = true;
									this.DONE = false;
									this.STATUS = 5;
									return;
								}
								else
								{
									byte* pBuffer = ((byte*)(this.BUFFER.pValue));
									byte* pDst = ((byte*)(this.DST.pValue));
									if (bByteOrder)
									{
										int nUlintCnt = (this.BUF_CNT / ULINTLENGTH);
										for (int i = 0; (i < nUlintCnt); i++)
										{
											for (int j = 0; (j < ULINTLENGTH); j++)
											{
												int nOffs;
												nOffs = (i * ULINTLENGTH);
												pDst[(nOffs + j)] = pBuffer[(this.BUF_OFFS + (nOffs + ((ULINTLENGTH - 1) - j)))];
											}
										}
									}
									else
									{
										for (int i = 0; (i < this.BUF_CNT); i++)
										{
											pDst[i] = pBuffer[(this.BUF_OFFS + i)];
										}
									}
									this.ERROR = false;
									this.DONE = true;
									this.STATUS = 0;
								}
							}
						}
					}
				}
			}
			if (((! this.REQ) && this.lastVal))
			{
				this.DONE = false;
				this.ERROR = false;
				this.STATUS = 0;
			}
			this.lastVal = this.REQ;
		}
	}
}
namespace JalsaRix
{
	using Eclr;
	using System;
	using System.Iec61131Lib;
	/// <summary>
	/// Bounds-checked byte fill and byte copy on Any descriptors. Each returns a TransferError
	/// instead of writing when a pointer is null or a range would run past the descriptor's length.
	/// </summary>
	public static class DataTransferHelper
	{
		/// <summary>
		/// Fill: writes value into count bytes starting destinationOffset bytes into the
		/// destination.
		/// </summary>
		public static unsafe TransferError Transfer(ref Any destination, long destinationOffset, byte value, uint count)
		{
			if ((destination.pValue == null))
			{
				return TransferError.InvalidDescriptors;
			}
			// Offset and count are summed as long. With nLength 16 and offset 12, a count of 4
			// passes and a count of 5 fails.
			if ((destination.nLength < (destinationOffset + count)))
			{
				return TransferError.InvalidDestinationLength;
			}
			byte* pDst = ((byte*)(destination.pValue));
			pDst = (pDst + destinationOffset);
			// A count of 0 writes nothing and returns None once the pointer and length checks have
			// passed.
			for (uint i = 0; (i < count); i++)
			{
				pDst[i] = value;
			}
			return TransferError.None;
		}
		/// <summary>
		/// Copy: checks the source range before the destination range, so when both are too short
		/// the source error is the one reported.
		/// </summary>
		public static unsafe TransferError Transfer(ref Any source, long sourceOffset, ref Any destination, long destinationOffset, uint count)
		{
			if (((source.pValue == null) || (destination.pValue == null)))
			{
				return TransferError.InvalidDescriptors;
			}
			if ((source.nLength < (sourceOffset + count)))
			{
				return TransferError.InvalidSourceLength;
			}
			if ((destination.nLength < (destinationOffset + count)))
			{
				return TransferError.InvalidDestinationLength;
			}
			byte* pSrc = ((byte*)(source.pValue));
			pSrc = (pSrc + sourceOffset);
			byte* pDst = ((byte*)(destination.pValue));
			pDst = (pDst + destinationOffset);
			// Helper.Move receives the destination first, then the source, then the byte count.
			Helper.Move(pDst, pSrc, count);
			return TransferError.None;
		}
	}
	/// <summary>
	/// Exposes the copy helper as a UINT function. The TransferError is narrowed to short and then
	/// reinterpreted as ushort, so the caller gets the enumeration's numeric value.
	/// </summary>
	[FUNCTION("UINT")]
	public static class MEMORY_COPY
	{
		/// <summary>
		/// The uint offsets widen to long when passed to the helper.
		/// </summary>
		public static ushort __Process([VAR_INPUT("ANY", true)] ref Any SRC, [VAR_INPUT("UDINT")] uint SRC_OFF, [VAR_INPUT("ANY", true)] ref Any DST, [VAR_INPUT("UDINT")] uint DST_OFF, [VAR_INPUT("UDINT")] uint CNT)
		{
			short result = ((short)(DataTransferHelper.Transfer(ref SRC, SRC_OFF, ref DST, DST_OFF, CNT)));
			return ((ushort)(result));
		}
	}
	/// <summary>
	/// Wraps the fill helper the same way: VALUE is written CNT times into DST, starting at
	/// DST_OFF.
	/// </summary>
	[FUNCTION("UINT")]
	public static class MEMORY_SET
	{
		public static ushort __Process([VAR_INPUT("ANY", true)] ref Any DST, [VAR_INPUT("UDINT")] uint DST_OFF, [VAR_INPUT("BYTE")] byte VALUE, [VAR_INPUT("UDINT")] uint CNT)
		{
			short result = ((short)(DataTransferHelper.Transfer(ref DST, DST_OFF, VALUE, CNT)));
			return ((ushort)(result));
		}
	}
}
namespace JalsaRix
{
	using System;
	using System.Iec61131Lib;
	using Eclr.Pcos;
	/// <summary>
	/// Writes IN_VAL to the variable named by IN_STR through PcosDomain.PddWrite, passing the
	/// address of the parameter, offset 0 and type code 10. It returns that call's status.
	/// </summary>
	[FUNCTION("INT")]
	public class WR_LINT_BY_SYM
	{
		public static unsafe short __Process([VAR_INPUT("STRING", true)] ref IecStringEx IN_STR, [VAR_INPUT("LINT")] Int64 IN_VAL)
		{
			return PcosDomain.PddWrite(IN_STR.GetIecString(), &IN_VAL, 0, 10);
		}
	}
	/// <summary>
	/// Passes type code 11, the same code the ULINT writer passes.
	/// </summary>
	[FUNCTION("INT")]
	public class WR_LWORD_BY_SYM
	{
		public static unsafe short __Process([VAR_INPUT("STRING", true)] ref IecStringEx IN_STR, [VAR_INPUT("LWORD")] UInt64 IN_VAL)
		{
			return PcosDomain.PddWrite(IN_STR.GetIecString(), &IN_VAL, 0, 11);
		}
	}
	/// <summary>
	/// Passes the address of the double with type code 13.
	/// </summary>
	[FUNCTION("INT")]
	public class WR_LREAL_BY_SYM
	{
		public static unsafe short __Process([VAR_INPUT("STRING", true)] ref IecStringEx IN_STR, [VAR_INPUT("LREAL")] Double IN_VAL)
		{
			return PcosDomain.PddWrite(IN_STR.GetIecString(), &IN_VAL, 0, 13);
		}
	}
	[FUNCTION("INT")]
	public class WR_ULINT_BY_SYM
	{
		public static unsafe short __Process([VAR_INPUT("STRING", true)] ref IecStringEx IN_STR, [VAR_INPUT("ULINT")] UInt64 IN_VAL)
		{
			return PcosDomain.PddWrite(IN_STR.GetIecString(), &IN_VAL, 0, 11);
		}
	}
	/// <summary>
	/// Reads the named variable into a local and returns it. ERR receives the status from PddRead.
	/// </summary>
	[FUNCTION("LINT")]
	public class RD_LINT_BY_SYM
	{
		public static unsafe Int64 __Process([VAR_INPUT("STRING", true)] ref IecStringEx IN, [VAR_INPUT("INT", true)] ref short ERR)
		{
			// Starts at 0 so that the value returned, which does not depend on ERR, has a defined
			// starting value.
			long nVal = 0;
			ERR = PcosDomain.PddRead(IN.GetIecString(), &nVal, 0, 10);
			return nVal;
		}
	}
	/// <summary>
	/// Uses type code 11, as the ULINT reader does.
	/// </summary>
	[FUNCTION("LWORD")]
	public class RD_LWORD_BY_SYM
	{
		public static unsafe UInt64 __Process([VAR_INPUT("STRING", true)] ref IecStringEx IN, [VAR_INPUT("INT", true)] ref short ERR)
		{
			ulong nVal = 0;
			ERR = PcosDomain.PddRead(IN.GetIecString(), &nVal, 0, 11);
			return nVal;
		}
	}
	/// <summary>
	/// Reads into a double with type code 13, matching the LREAL writer.
	/// </summary>
	[FUNCTION("LREAL")]
	public class RD_LREAL_BY_SYM
	{
		public static unsafe Double __Process([VAR_INPUT("STRING", true)] ref IecStringEx IN, [VAR_INPUT("INT", true)] ref short ERR)
		{
			double nVal = 0;
			ERR = PcosDomain.PddRead(IN.GetIecString(), &nVal, 0, 13);
			return nVal;
		}
	}
	[FUNCTION("ULINT")]
	public class RD_ULINT_BY_SYM
	{
		public static unsafe UInt64 __Process([VAR_INPUT("STRING", true)] ref IecStringEx IN, [VAR_INPUT("INT", true)] ref short ERR)
		{
			ulong nVal = 0;
			ERR = PcosDomain.PddRead(IN.GetIecString(), &nVal, 0, 11);
			return nVal;
		}
	}
}
namespace JalsaRix
{
	using Eclr;
	using System;
	using System.Iec61131Lib;
	/// <summary>
	/// Writes BUF_CNT bytes from SRC into BUFFER at BUF_OFFS on a rising edge of REQ. Each 8-byte
	/// group is reversed under the same byte-order condition as the reading blocks.
	/// </summary>
	[FUNCTION_BLOCK]
	public class LINT_TO_BUF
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
		public void __Init()
		{
		}
		public unsafe void __Process()
		{
			if ((this.REQ && (! this.lastVal)))
			{
				this.lastVal = this.REQ;
				int LINTLENGTH = 8;
				if (((this.SRC.pValue == null) || (this.BUFFER.pValue == null)))
				{
					this.ERROR = true;
					this.DONE = false;
					this.STATUS = 1;
					return;
				}
				else
				{
					if ((this.SRC.pValue == this.BUFFER.pValue))
					{
						this.ERROR = true;
						this.DONE = false;
						this.STATUS = 11;
						return;
					}
					else
					{
						// As in the byte writer, 3 marks a bad BUFFER window and 2 a short SRC.
						if (((this.BUF_OFFS < 0) || (this.BUF_CNT < 0) || (this.BUFFER.nLength < ((uint)((this.BUF_CNT + this.BUF_OFFS))))))
						{
							this.ERROR = true;
							this.DONE = false;
							this.STATUS = 3;
							return;
						}
						else
						{
							if ((this.SRC.nLength < ((uint)(this.BUF_CNT))))
							{
								this.ERROR = true;
								this.DONE = false;
								this.STATUS = 2;
								return;
							}
							else
							{
								bool bByteOrder = false;
								if (((Helper.IsLittleEndian() && this.BUF_FORMAT) || ((! Helper.IsLittleEndian()) && (! this.BUF_FORMAT))))
								{
									bByteOrder = true;
								}
								if (((this.BUF_CNT % LINTLENGTH) != 0))
								{
									this.ERROR = true;
									this.DONE = false;
									this.STATUS = 5;
									return;
								}
								else
								{
									byte* pSrc = ((byte*)(this.SRC.pValue));
									byte* pBuffer = ((byte*)(this.BUFFER.pValue));
									if (bByteOrder)
									{
										int nLintCnt = (this.BUF_CNT / LINTLENGTH);
										for (int i = 0; (i < nLintCnt); i++)
										{
											for (int j = 0; (j < LINTLENGTH); j++)
											{
												int nOffs;
												nOffs = (i * LINTLENGTH);
												// Element i of SRC goes to BUFFER from BUF_OFFS+i*8
												// onward with its bytes reversed. With BUF_OFFS 4,
												// SRC byte 7 lands at BUFFER index 4 and SRC byte 0
												// at BUFFER index 11.
												pBuffer[(this.BUF_OFFS + (nOffs + j))] = pSrc[(nOffs + ((LINTLENGTH - 1) - j))];
											}
										}
									}
									else
									{
										for (int i = 0; (i < this.BUF_CNT); i++)
										{
											pBuffer[(this.BUF_OFFS + i)] = pSrc[i];
										}
									}
									this.ERROR = false;
									this.DONE = true;
									this.STATUS = 0;
								}
							}
						}
					}
				}
			}
			if (((! this.REQ) && this.lastVal))
			{
				this.DONE = false;
				this.ERROR = false;
				this.STATUS = 0;
			}
			this.lastVal = this.REQ;
		}
	}
}
