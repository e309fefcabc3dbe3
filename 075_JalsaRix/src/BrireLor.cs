/*
 * Copies PLC variables byte by byte into a caller-supplied buffer, and writes single values to
 * runtime variables named by a symbol string. Each *_TO_BUF block does its work only on a rising
 * edge of REQ, saved in lastVal. It checks its inputs in a fixed order and stops at the first
 * failure, writing the STATUS code that the TransferError enum lists. DONE, ERROR and STATUS then
 * hold until REQ drops. The WR_*_BY_SYM functions pass the symbol text, a pointer to the value and
 * a numeric code to PcosDomain.PddWrite and return its result.
 */
#pragma warning disable 626,1591
namespace JalsaRix
{using System; using System.Iec61131Lib; using System.Runtime.InteropServices;
[FUNCTION_BLOCK]
public class STRING_TO_BUF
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
 /// Value of REQ from the previous call; comparing it with the current REQ detects the
 /// false-to-true edge that starts one copy.
 /// </summary>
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
			// A copy runs once per rising edge. While REQ stays true, later calls skip this block
			// and keep the outputs from that run.
			if(REQ && (!lastVal))
			{
				// Set before any check so that an early return still records the edge; otherwise
				// every call with REQ held true would retry the copy.
				lastVal=REQ;
				// A null address in either Any means there is nothing to copy from or to, so
				// STATUS 1 (InvalidDescriptors) is reported before any length is looked at.
				if(((IntPtr)(SRC.pValue)==IntPtr.Zero) || ((IntPtr)(BUFFER.pValue)==IntPtr.Zero))
				{
					ERROR=true;
					DONE=false;
					STATUS=1;
					return;
				}				
				
				// Source and destination at the same address would make the copy read bytes it has
				// just written, so this case is refused with STATUS 11.
				if((SRC.pValue==BUFFER.pValue))
				{
					ERROR=true;
					DONE=false;
					STATUS=11;
					return;
				}
				
				// The offset plus the count must fit inside BUFFER. For example, with nLength 10
				// and BUF_OFFS 4, BUF_CNT 6 passes (4 + 6 = 10), and BUF_CNT 7 gives STATUS 3.
				if(BUF_OFFS<0 || BUF_CNT<0 || BUFFER.nLength<(uint)(BUF_CNT+ BUF_OFFS))
				{
					ERROR=true;
					DONE=false;
					STATUS=3;
					return;		
				}
				if(SRC.nLength<(uint)BUF_CNT)
				{
					ERROR=true;
					DONE=false;
					STATUS=2;
					return;
				}
				
				// The count is narrowed to short below, so anything above 32767, the largest
				// short, is refused with STATUS 10.
				if(BUF_CNT>32767)
				{
					ERROR=true;
					DONE=false;
					STATUS=10;
					return;	
				}
		
				// SRC is read below through the IecStringEx header, so any other source type stops
				// here with STATUS 8.
				if(! Eclr.Pcos.TypeInfo.IsIecString(SRC.pRuntimeTypeHandle))
				{
					ERROR=true;
					DONE=false;
					STATUS=8;
					return;					
				}
				
				unsafe
				{
					IecStringEx* iecSource =  (IecStringEx*)SRC.pValue;
					// Copies at most the characters the string really holds. For example, with
					// BUF_CNT 10 and currentLength 4, cnt becomes 4.
					short cnt =(short)BUF_CNT;
					if(iecSource->currentLength<(short)BUF_CNT)
						cnt=iecSource->currentLength;	

					// For a plain byte buffer, one extra byte past BUF_OFFS + BUF_CNT must fit
					// because the else branch below writes a terminating zero there.
					if(! Eclr.Pcos.TypeInfo.IsIecString(BUFFER.pRuntimeTypeHandle))
					{
						//Kein IEC-String-Typ
						if((uint)(BUF_CNT+ BUF_OFFS+1) >BUFFER.nLength)
						{
							ERROR=true;
							DONE=false;
							STATUS=7;
							return;				
						}
	
						byte* sourceptr = iecSource->GetIecString();
						byte* dstptr =  (byte*)(BUFFER.pValue);						
					
						// Characters go to the buffer starting at BUF_OFFS; the source is read
						// from its first character.
						for(int i=0;i<cnt;i++)
							dstptr[BUF_OFFS+i] = sourceptr[i];
					
						// A short string is zero-padded up to BUF_CNT. For example, with cnt 3,
						// BUF_CNT 5 and BUF_OFFS 2, characters fill bytes 2 to 4 and zeros fill
						// bytes 5 and 6. When the string fills the whole count, one zero goes
						// right after it instead.
						if(BUF_CNT>cnt)
							for(int i=cnt;i<BUF_CNT;i++)
								dstptr[BUF_OFFS+i] = 0;
						else
							dstptr[BUF_OFFS+BUF_CNT] = 0;
					}
					else
					{
						//Ziel ist IEC-String-Typ
						IecStringEx* iecdest = (IecStringEx*)BUFFER.pValue;
						// For an IEC string destination, the limit is the string's declared
						// character capacity, not the byte length of the Any.
						if((BUF_CNT+BUF_OFFS)>iecdest->maximumLength)
						{
							ERROR=true;
							DONE=false;
							STATUS=7;
							return;	
						}				
						// The length header of the destination string stays in native order.
						byte* sourceptr = iecSource->GetIecString();
						byte* dstptr = iecdest->GetIecString();
					
						for(int i=0;i<cnt;i++)
							dstptr[BUF_OFFS+i] = sourceptr[i];
					
						if(BUF_CNT>cnt)
							for(int i=cnt; i<BUF_CNT;i++)
								dstptr[BUF_OFFS+ i] = 0;
						else
							dstptr[BUF_OFFS+ BUF_CNT] = 0;
				
						// The destination length is set to the number of characters copied,
						// without adding BUF_OFFS.
						iecdest->currentLength = cnt;
					}
					
					// Reached only after every check passed and the bytes were written.
					ERROR=false;
					DONE=true;
					STATUS=0;
				}				
				
				}
				// On the falling edge of REQ, all outputs are cleared, ready for the next request.
				if(!REQ && lastVal)
				{
					DONE=false;
					ERROR=false;
					STATUS=0;
				}
				// lastVal must be updated on every call; an early error return has set it as the
				// request started.
				lastVal = REQ;
		}		
}
}
#pragma warning disable 626,1591
namespace JalsaRix
{using System; using System.Iec61131Lib; using System.Runtime.InteropServices;
/// <summary>
/// Copies BUF_CNT bytes of SRC into BUFFER at BUF_OFFS in 4-byte elements, reversing each element's
/// bytes when BUF_FORMAT asks for the byte order the host does not use. Its checks and REQ edge
/// handling match STRING_TO_BUF.
/// </summary>
[FUNCTION_BLOCK()]
		public class TIME_TO_BUF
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
		public Any  SRC;
				[VAR_IN_OUT("ANY")]
		public Any  BUFFER;
	
		public void __Init()
		{
		}
				
	
					public unsafe void __Process()
		{
			if(REQ && (!lastVal))
			{
				lastVal=REQ;
				// Width of one element in bytes. It drives both the alignment check and the byte
				// reversal below.
				int size=4;

				if(((IntPtr)(SRC.pValue)==IntPtr.Zero) || ((IntPtr)(BUFFER.pValue)==IntPtr.Zero))
				{
					ERROR=true;
					DONE=false;
					STATUS=1;
					return;
				}
				
				if((SRC.pValue==BUFFER.pValue))
				{
					ERROR=true;
					DONE=false;
					STATUS=11;
					return;
				}
				
				if(BUF_OFFS<0 || BUF_CNT<0 || BUFFER.nLength<(uint)(BUF_CNT+ BUF_OFFS))
				{
					ERROR=true;
					DONE=false;
					STATUS=3;
					return;		
				}
				if(SRC.nLength<(uint)BUF_CNT)
				{
					ERROR=true;
					DONE=false;
					STATUS=2;
					return;	
				}
				
				
				bool fm=false;

				// fm means reverse each element. On a little-endian host BUF_FORMAT true reverses
				// the bytes, and on a big-endian host BUF_FORMAT false does. So true always gives
				// the big-endian layout in the buffer and false the little-endian layout.
				if(Eclr.Helper.IsLittleEndian() && BUF_FORMAT)
					fm=true;
				else if(!Eclr.Helper.IsLittleEndian() && (!BUF_FORMAT))
					fm=true;

				// The count must be whole elements. BUF_CNT 6 with size 4 gives STATUS 5, while 8
				// passes.
				if(((BUF_CNT%size)!=0))
				{
					ERROR=true;
					DONE=false;
					STATUS=5;
					return;				
				}
				
				unsafe
				{
					byte* p_src=(byte*)(SRC.pValue);
					byte* p_dst=(byte*)(BUFFER.pValue);
				
					if(fm)
					{
						// Each element is mirrored. With BUF_CNT 8 and BUF_OFFS 2, source bytes 0
						// to 3 land at 2 to 5 as 3,2,1,0, and bytes 4 to 7 land at 6 to 9 as
						// 7,6,5,4.
						for(int i=0;i<(BUF_CNT/size);i++)
							for(int j=0;j<size;j++)
								p_dst[BUF_OFFS+(i*size)+j] = p_src[(i*size)+ (size-1-j)];
					}
					else
					{
						// The byte order already matches the requested format, so this is a
						// straight copy.
						for(int i=0;i<BUF_CNT;i++)
								p_dst[BUF_OFFS+i] = p_src[i];
					}
					
					ERROR=false;
					DONE=true;
					STATUS=0;
				}
				}
				if(!REQ && lastVal)
				{
					DONE=false;
					ERROR=false;
					STATUS=0;
				}
				// Keeps lastVal in step on every call that did not return early, so the next
				// rising edge is seen.
				lastVal = REQ;
		}		
}
}
#pragma warning disable 626,1591
namespace JalsaRix
{using System; using System.Iec61131Lib; using System.Runtime.InteropServices;
/// <summary>
/// Copies 4-byte elements from SRC into BUFFER at BUF_OFFS, using the same edge handling, checks,
/// STATUS codes and optional per-element byte reversal as TIME_TO_BUF.
/// </summary>
[FUNCTION_BLOCK()]
		public class UDINT_TO_BUF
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
		public Any  SRC;
				[VAR_IN_OUT("ANY")]
		public Any  BUFFER;
	
		public void __Init()
		{
		}
				
	
					public unsafe void __Process()
		{
			if(REQ && (!lastVal))
			{
				lastVal=REQ;
				int size=4;

				if(((IntPtr)(SRC.pValue)==IntPtr.Zero) || ((IntPtr)(BUFFER.pValue)==IntPtr.Zero))
				{
					ERROR=true;
					DONE=false;
					STATUS=1;
					return;
				}
				if((SRC.pValue==BUFFER.pValue))
				{
					ERROR=true;
					DONE=false;
					STATUS=11;
					return;
				}
				
				if(BUF_OFFS<0 || BUF_CNT<0 || BUFFER.nLength<(uint)(BUF_CNT+ BUF_OFFS))
				{
					ERROR=true;
					DONE=false;
					STATUS=3;
					return;		
				}
				if(SRC.nLength<(uint)BUF_CNT)
				{
					ERROR=true;
					DONE=false;
					STATUS=2;
					return;				
				}
				
				bool fm=false;

				// The same rule as in TIME_TO_BUF: BUF_FORMAT true gives big-endian bytes in the
				// buffer, false gives little-endian.
				if(Eclr.Helper.IsLittleEndian() && BUF_FORMAT)
					fm=true;
				else if(!Eclr.Helper.IsLittleEndian() && (!BUF_FORMAT))
					fm=true;

				if(((BUF_CNT%size)!=0))
				{
					ERROR=true;
					DONE=false;
					STATUS=5;
					return;				
				}
				
				unsafe
				{
					byte* p_src=(byte*)(SRC.pValue);
					byte* p_dst=(byte*)(BUFFER.pValue);
				
					if(fm)
					{
						for(int i=0;i<(BUF_CNT/size);i++)
							for(int j=0;j<size;j++)
								p_dst[BUF_OFFS+(i*size)+j] = p_src[(i*size)+ (size-1-j)];
					}
					else
					{
						for(int i=0;i<BUF_CNT;i++)
								p_dst[BUF_OFFS+i] = p_src[i];
					}
					
					ERROR=false;
					DONE=true;
					STATUS=0;
				}
				}
				if(!REQ && lastVal)
				{
					DONE=false;
					ERROR=false;
					STATUS=0;
				}
				lastVal = REQ;
		}		
}
}
#pragma warning disable 626,1591
namespace JalsaRix
{using System; using System.Iec61131Lib; using System.Runtime.InteropServices;
/// <summary>
/// Copies 2-byte elements from SRC into BUFFER at BUF_OFFS, swapping the two bytes of each element
/// when the requested order differs from the host's.
/// </summary>
[FUNCTION_BLOCK()]
		public class UINT_TO_BUF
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
			if(REQ && (!lastVal))
			{
				lastVal=REQ;
				// Two-byte elements, so BUF_CNT must be even to pass the alignment check.
				int size=2;

				if(((IntPtr)(SRC.pValue)==IntPtr.Zero) || ((IntPtr)(BUFFER.pValue)==IntPtr.Zero))
				{
					ERROR=true;
					DONE=false;
					STATUS=1;
					return;
				}				
				if((SRC.pValue==BUFFER.pValue))
				{
					ERROR=true;
					DONE=false;
					STATUS=11;
					return;
				}
				
				if(BUF_OFFS<0 || BUF_CNT<0 || BUFFER.nLength<(uint)(BUF_CNT+ BUF_OFFS))
				{
					ERROR=true;
					DONE=false;
					STATUS=3;
					return;		
				}
				if(SRC.nLength<(uint)BUF_CNT)
				{
					ERROR=true;
					DONE=false;
					STATUS=2;
					return;	
				}
				
				bool fm=false;

				if(Eclr.Helper.IsLittleEndian() && BUF_FORMAT)
					fm=true;
				else if(!Eclr.Helper.IsLittleEndian() && (!BUF_FORMAT))
					fm=true;

				// For example, BUF_CNT 3 gives STATUS 5, and 4 copies two elements.
				if(((BUF_CNT%size)!=0))
				{
					ERROR=true;
					DONE=false;
					STATUS=5;
					return;				
				}
				
				unsafe
				{
					byte* p_src=(byte*)(SRC.pValue);
					byte* p_dst=(byte*)(BUFFER.pValue);
				
					if(fm)
					{
						// With size 2, each pair is swapped: source bytes 0 and 1 land at
						// BUF_OFFS+1 and BUF_OFFS.
						for(int i=0;i<(BUF_CNT/size);i++)
							for(int j=0;j<size;j++)
								p_dst[BUF_OFFS+(i*size)+j] = p_src[(i*size)+ (size-1-j)];
					}
					else
					{
						for(int i=0;i<BUF_CNT;i++)
								p_dst[BUF_OFFS+i] = p_src[i];
					}
					
					ERROR=false;
					DONE=true;
					STATUS=0;
				}
				}
				if(!REQ && lastVal)
				{
					DONE=false;
					ERROR=false;
					STATUS=0;
				}
				lastVal = REQ;
		}		
}
}
#pragma warning disable 626,1591
namespace JalsaRix
{using System; using System.Iec61131Lib; using System.Runtime.InteropServices;
/// <summary>
/// Copies BUF_CNT raw bytes from SRC into BUFFER at BUF_OFFS on a rising edge of REQ. Single bytes
/// have no order to change, so there is no format or alignment step and STATUS 5 cannot occur.
/// </summary>
[FUNCTION_BLOCK()]
		public class USINT_TO_BUF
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
			if(REQ && (!lastVal))
			{			
				lastVal=REQ;
				if(((IntPtr)(SRC.pValue)==IntPtr.Zero) || ((IntPtr)(BUFFER.pValue)==IntPtr.Zero))
				{
					ERROR=true;
					DONE=false;
					STATUS=1;
					return;
				}				
				if((SRC.pValue==BUFFER.pValue))
				{
					ERROR=true;
					DONE=false;
					STATUS=11;
					return;
				}
				
				if(BUF_OFFS<0 || BUF_CNT<0 || BUFFER.nLength<(uint)(BUF_CNT+ BUF_OFFS))
				{
					ERROR=true;
					DONE=false;
					STATUS=3;
					return;		
				}
				if(SRC.nLength<(uint)BUF_CNT)
				{
					ERROR=true;
					DONE=false;
					STATUS=2;
					return;
				}
				
				 unsafe
				{
 				 byte* p_src =(byte*)(SRC.pValue);
 			 	 byte *p_dst =(byte*)(BUFFER.pValue);

				  // A BUF_CNT of 0 passes every check and copies nothing, yet still ends with DONE
				  // set.
				  for(int i=0;i<BUF_CNT;i++)
					 p_dst[BUF_OFFS+i] = p_src[i];	
				
				ERROR=false;
				DONE=true;
				STATUS=0;
				}	
				}
				if(!REQ && lastVal)
				{
					DONE=false;
					ERROR=false;
					STATUS=0;
				}
				lastVal = REQ;
		}		
}
}
#pragma warning disable 626,1591
namespace JalsaRix
{using System; using System.Iec61131Lib; using System.Runtime.InteropServices;
/// <summary>
/// Asks the runtime for a warm-start restart of the process when COND is true, and returns COND
/// unchanged so callers can see whether the restart was requested.
/// </summary>
[FUNCTION("BOOL")]
public class WARM_RESTART
{
	
	                              public static bool __Process(
	                                 [VAR_INPUT("BOOL")]
	bool COND)
	{
	   
	   // When COND is false, nothing is requested and the function only returns false.
	   if(COND)
			 Eclr.Pcos.Resource.RestartProcess(Eclr.Pcos.ProgramStartMode.WarmStart);
	   return COND;
	}
	}
}
#pragma warning disable 626,1591
namespace JalsaRix
{using System; using System.Iec61131Lib; using System.Runtime.InteropServices;
/// <summary>
/// Copies 2-byte elements from SRC into BUFFER at BUF_OFFS on a rising edge of REQ. Validation,
/// STATUS codes and the per-element swap are the same as in UINT_TO_BUF.
/// </summary>
[FUNCTION_BLOCK()]
		public class WORD_TO_BUF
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
			if(REQ && (!lastVal))
			{
				lastVal=REQ;
				int size=2;

				if(((IntPtr)(SRC.pValue)==IntPtr.Zero) || ((IntPtr)(BUFFER.pValue)==IntPtr.Zero))
				{
					ERROR=true;
					DONE=false;
					STATUS=1;
					return;
				}				
				if((SRC.pValue==BUFFER.pValue))
				{
					ERROR=true;
					DONE=false;
					STATUS=11;
					return;
				}
				
				if(BUF_OFFS<0 || BUF_CNT<0 || BUFFER.nLength<(uint)(BUF_CNT+ BUF_OFFS))
				{
					ERROR=true;
					DONE=false;
					STATUS=3;
					return;		
				}
				if(SRC.nLength<(uint)BUF_CNT)
				{
					ERROR=true;
					DONE=false;
					STATUS=2;
					return;	
				}
				
				bool fm=false;

				if(Eclr.Helper.IsLittleEndian() && BUF_FORMAT)
					fm=true;
				else if(!Eclr.Helper.IsLittleEndian() && (!BUF_FORMAT))
					fm=true;

				if(((BUF_CNT%size)!=0))
				{
					ERROR=true;
					DONE=false;
					STATUS=5;
					return;				
				}
				
				unsafe
				{
					byte* p_src=(byte*)(SRC.pValue);
					byte* p_dst=(byte*)(BUFFER.pValue);
				
					if(fm)
					{
						// For example, with BUF_CNT 4 and a swap, source bytes 0,1,2,3 land as
						// 1,0,3,2 from BUF_OFFS on.
						for(int i=0;i<(BUF_CNT/size);i++)
							for(int j=0;j<size;j++)
								p_dst[BUF_OFFS+(i*size)+j] = p_src[(i*size)+ (size-1-j)];
					}
					else
					{
						for(int i=0;i<BUF_CNT;i++)
								p_dst[BUF_OFFS+i] = p_src[i];
					}
					
					ERROR=false;
					DONE=true;
					STATUS=0;
				}
				}
				if(!REQ && lastVal)
				{
					DONE=false;
					ERROR=false;
					STATUS=0;
				}
				lastVal = REQ;
		}		
}
}
#pragma warning disable 626,1591
namespace JalsaRix
{using System; using System.Iec61131Lib; using System.Runtime.InteropServices;

	[FUNCTION_BLOCK()]
	          [NotSupported()]
		public class WRITE_RETAIN
		{
				[VAR_INPUT("BOOL")]
		public bool IN;
				[VAR_OUTPUT("BOOL")]
		public bool DONE;	
	
		public void __Init()
		{
		}					
		public void __Process()
		{
		}
		}
	}
#pragma warning disable 626,1591
namespace JalsaRix
{using System; using System.Iec61131Lib; using System.Runtime.InteropServices;
/// <summary>
/// Writes IN_VAL as a single byte, 1 or 0, to the variable named in IN_STR on every call, and keeps
/// the PddWrite result in ERR.
/// </summary>
[FUNCTION_BLOCK()]
		public class WR_BOOL_BY_SYM
		{
				[VAR_INPUT("STRING")]
		public IecString80 IN_STR;
				[VAR_INPUT("BOOL")]
		public bool IN_VAL;
				[VAR_OUTPUT("INT")]
		public short ERR;					
		
		public void __Init()
		{
			 unsafe
			{
					// Sets the string header's capacity to the 80 characters the IecString80
					// storage holds, so the name is bounded by that size.
					IN_STR.s.maximumLength = 80; 
			}
		}
			
			public void __Process()
		{
			 unsafe
			{
				 byte b;
				 // The bool is turned into an explicit 1 or 0 byte so that PddWrite receives a
				 // defined one-byte value.
				 if(IN_VAL) 
					 b = 1;
				 else
				 	b = 0;
				 
				 // b is a local, so its address stays valid for the length of this call. The 0 and
				 // code 2 are passed as they stand.
				 ERR = Eclr.Pcos.PcosDomain.PddWrite(IN_STR.s.GetIecString(),&b,0,2);
			}
		}
}
}
#pragma warning disable 626,1591
namespace JalsaRix
{using System; using System.Iec61131Lib; using System.Runtime.InteropServices;
/// <summary>
/// Passes the address of the byte parameter to PddWrite with code 5, the same code WR_USINT_BY_SYM
/// uses, and returns the result.
/// </summary>
[FUNCTION("INT")]
public class WR_BYTE_BY_SYM
{
	
	                              public static  
	unsafe
	short __Process(
	                                 [VAR_INPUT("STRING", true)]
	ref IecStringEx IN_STR,
	                                 [VAR_INPUT("BYTE")]
	byte IN_VAL)
	{
	
	 return Eclr.Pcos.PcosDomain.PddWrite(IN_STR.GetIecString(),&IN_VAL,0,5);
	}
	}
}
#pragma warning disable 626,1591
namespace JalsaRix
{using System; using System.Iec61131Lib; using System.Runtime.InteropServices;
/// <summary>
/// Writes a 4-byte signed value by symbol, using code 8, and returns PddWrite's result.
/// </summary>
[FUNCTION("INT")]
public class WR_DINT_BY_SYM
{
	
	                              public static  
	unsafe
	short __Process(
	                                 [VAR_INPUT("STRING", true)]
	ref IecStringEx IN_STR,
	                                 [VAR_INPUT("DINT")]
	int IN_VAL)
	{
	
	 return Eclr.Pcos.PcosDomain.PddWrite(IN_STR.GetIecString(),&IN_VAL,0,8);
	}
	}
}
#pragma warning disable 626,1591
namespace JalsaRix
{using System; using System.Iec61131Lib; using System.Runtime.InteropServices;
/// <summary>
/// Writes a 4-byte unsigned value with code 9. WR_TIME_BY_SYM and WR_UDINT_BY_SYM pass the same
/// code.
/// </summary>
[FUNCTION("INT")]
public class WR_DWORD_BY_SYM
{
	
	                              public static  
	unsafe
	short __Process(
	                                 [VAR_INPUT("STRING", true)]
	ref IecStringEx IN_STR,
	                                 [VAR_INPUT("DWORD")]
	uint IN_VAL)
	{
	 return Eclr.Pcos.PcosDomain.PddWrite(IN_STR.GetIecString(),&IN_VAL,0,9);
	}
	}
}
#pragma warning disable 626,1591
namespace JalsaRix
{using System; using System.Iec61131Lib; using System.Runtime.InteropServices;
/// <summary>
/// Writes a 2-byte signed value by symbol with code 6.
/// </summary>
[FUNCTION("INT")]
public class WR_INT_BY_SYM
{
	
	                              public static 
	unsafe
	short __Process(
	                                 [VAR_INPUT("STRING", true)]
	ref IecStringEx IN_STR,
	                                 [VAR_INPUT("INT")]
	short IN_VAL)
	{
	 return Eclr.Pcos.PcosDomain.PddWrite(IN_STR.GetIecString(),&IN_VAL,0,6);
	}
	}
}
#pragma warning disable 626,1591
namespace JalsaRix
{using System; using System.Iec61131Lib; using System.Runtime.InteropServices;
	[FUNCTION_BLOCK()]
	          [NotSupported()]
		public class WR_OUTPUT_GROUP
		{
				[VAR_INPUT("BYTE")]
		public byte MEMBER;
		[VAR_OUTPUT("INT")]		
		public short ERROR;
		
		public void __Init()
		{
		}							
	
		public void __Process()
		{

		}	
		}	
	}
#pragma warning disable 626,1591
namespace JalsaRix
{using System; using System.Iec61131Lib; using System.Runtime.InteropServices;
/// <summary>
/// Writes a 4-byte float by symbol with code 12.
/// </summary>
[FUNCTION("INT")]
public class WR_REAL_BY_SYM
{
	
	                              public static unsafe
	short __Process(
	                                 [VAR_INPUT("STRING", true)]
	ref IecStringEx IN_STR,
	                                 [VAR_INPUT("REAL")]
	float IN_VAL)
	{
	 return Eclr.Pcos.PcosDomain.PddWrite(IN_STR.GetIecString(),&IN_VAL,0,12);
	}
	}
}
#pragma warning disable 626,1591
namespace JalsaRix
{using System; using System.Iec61131Lib; using System.Runtime.InteropServices;
/// <summary>
/// Writes a 1-byte signed value by symbol with code 4.
/// </summary>
[FUNCTION("INT")]
public class WR_SINT_BY_SYM
{
	
	                              public static 
	unsafe
	short __Process(
	                                 [VAR_INPUT("STRING", true)]
	ref IecStringEx IN_STR,
	                                 [VAR_INPUT("SINT")]
	sbyte IN_VAL)
	{
	 return Eclr.Pcos.PcosDomain.PddWrite(IN_STR.GetIecString(),&IN_VAL,0,4);
	}
	}
}
#pragma warning disable 626,1591
namespace JalsaRix
{using System; using System.Iec61131Lib; using System.Runtime.InteropServices;
/// <summary>
/// Writes a whole IEC string, header included, to the variable named by IN_STR. It passes an
/// explicit byte size, where the scalar writers pass 0.
/// </summary>
[FUNCTION("INT")]
public unsafe class WR_STRING_BY_SYM
{
	
	                              public static unsafe
	short __Process(
	                                 [VAR_INPUT("STRING", true)]
	ref IecStringEx IN_STR,
	                                 [VAR_INPUT("STRING", true)]
	ref IecStringEx IN_VAL)
	{
	// IN_VAL is a ref parameter, so C# needs it pinned before its address can be taken; the pin
	// holds while PddWrite runs.
	fixed(IecStringEx* iecdest = &IN_VAL)
	{
		// The header plus the current characters plus one trailing byte. For example, a
		// 5-character value sends sizeof(IecStringEx) + 6 bytes.
		int size = sizeof(IecStringEx) + IN_VAL.currentLength+1;
		
		return Eclr.Pcos.PcosDomain.PddWrite(IN_STR.GetIecString(),iecdest,size,0x100);
	   }
	}
	}
}
#pragma warning disable 626,1591
namespace JalsaRix
{using System; using System.Iec61131Lib; using System.Runtime.InteropServices;
/// <summary>
/// TIME travels as a 4-byte unsigned value with code 9, the same code the DWORD and UDINT writers
/// use.
/// </summary>
[FUNCTION("INT")]
public class WR_TIME_BY_SYM
{
	
	                              public static 
	unsafe
	short __Process(
	                                 [VAR_INPUT("STRING", true)]
	ref IecStringEx IN_STR,
	                                 [VAR_INPUT("TIME")]
	uint IN_VAL)
	{
	 return Eclr.Pcos.PcosDomain.PddWrite(IN_STR.GetIecString(),&IN_VAL,0,9);
	}
	}
}
#pragma warning disable 626,1591
namespace JalsaRix
{using System; using System.Iec61131Lib; using System.Runtime.InteropServices;


/// <summary>
/// Writes a UDINT by symbol, with the same code and call shape as WR_DWORD_BY_SYM.
/// </summary>
[FUNCTION("INT")]
		public class WR_UDINT_BY_SYM
		{
			
	                              public static 
	unsafe
	short __Process(
	                                 [VAR_INPUT("STRING", true)]
	ref IecStringEx IN_STR,
	                                 [VAR_INPUT("UDINT")]
	uint IN_VAL)
	{
	 return Eclr.Pcos.PcosDomain.PddWrite(IN_STR.GetIecString(),&IN_VAL,0,9);
	}
	}
}
#pragma warning disable 626,1591
namespace JalsaRix
{using System; using System.Iec61131Lib; using System.Runtime.InteropServices;


/// <summary>
/// Writes a UINT by symbol with code 7, the same code WR_WORD_BY_SYM uses.
/// </summary>
[FUNCTION("INT")]
		public class WR_UINT_BY_SYM
		{
			
	                              public static 
	unsafe
	short __Process(
	                                 [VAR_INPUT("STRING", true)]
	ref IecStringEx IN_STR,
	                                 [VAR_INPUT("UINT")]
	ushort IN_VAL)
	{
	   return  Eclr.Pcos.PcosDomain.PddWrite(IN_STR.GetIecString(),&IN_VAL,0,7);
	}
	}
}
#pragma warning disable 626,1591
namespace JalsaRix
{using System; using System.Iec61131Lib; using System.Runtime.InteropServices;
/// <summary>
/// Writes a USINT by symbol with code 5, the same code WR_BYTE_BY_SYM uses.
/// </summary>
[FUNCTION("INT")]
public class WR_USINT_BY_SYM
{
	
	                              public static 
	unsafe
	short __Process(
	                                 [VAR_INPUT("STRING", true)]
	ref IecStringEx IN_STR,
	                                 [VAR_INPUT("USINT")]
	byte IN_VAL)
	{
		return Eclr.Pcos.PcosDomain.PddWrite(IN_STR.GetIecString(),&IN_VAL,0,5);
	}
	}
}
#pragma warning disable 626,1591
namespace JalsaRix
{using System; using System.Iec61131Lib; using System.Runtime.InteropServices;
/// <summary>
/// Writes a WORD by symbol with code 7, sharing its call with WR_UINT_BY_SYM.
/// </summary>
[FUNCTION("INT")]
public class WR_WORD_BY_SYM
{
	
	                              public static  
	unsafe
	short __Process(
	                                 [VAR_INPUT("STRING", true)]
	ref IecStringEx IN_STR,
	                                 [VAR_INPUT("WORD")]
	ushort IN_VAL)
	{
	 return Eclr.Pcos.PcosDomain.PddWrite(IN_STR.GetIecString(),&IN_VAL,0,7);
	}
	}
}
namespace JalsaRix
{using System; using Eclr.Pcos; using System.Iec61131Lib; using System.Runtime.InteropServices;
  
/// <summary>
/// Names for the STATUS numbers that the *_TO_BUF blocks write as literals. The values skip 4, 6
/// and 9, and the literals in those blocks must stay equal to these members.
/// </summary>
public enum TransferError
	    {
    /*0*/ None=0,
    /*1*/ InvalidDescriptors=1, /* descriptors invalid */
    /*2*/ InvalidSourceLength=2, /* source length descriptor too small */
    /*3*/ InvalidDestinationLength=3, /* destination length descriptor too small */
    /*5*/ InvalidAlignment=5, /* invalid buffer access */
    /*7*/ InvalidBufferSize=7,  /*Buffersize is greater than nLength of Any */
    /*8*/ InvalidBufferType=8,
	  /*10*/InvalidStringLength=10,		 /* constructed IEC-string to long */
	  /*11*/ IndenticalBuffers=11, /*SRC and BUFFER address are identical */
	
    }
/// <summary>
/// The explicit values 10 and 20 restart the numbering, so the members after them continue from
/// there: NoSpaceLeft is 11 and FileNotRemoved is 21. The enum is stored as ushort.
/// </summary>
public enum FileError:ushort
	    {
    /*0*/  None,
    /*1*/  InvalidHandle,         /* Invalid file handle    */
    /*2*/  TooManyOpenFiles,      /* No spare file handle   */
    /*3*/  FileNotFound,          /* No file for deletion   */
    /*4*/  FileAlreadyOpen,       /* Duplicate open for file*/
    /*5*/  FileIsReadOnly,        /* File was opened RD-only*/
    /*6*/  NoFileName,            /* Empty string given for file name */
    /*10*/  EndOfFile=10,      /* No more bytes to read  */
    /*11*/  NoSpaceLeft,       /* File has no more memory for writing */
    /*12*/  LengthGreaterBuf,  /* Bytes to read greater cnt than the IEC-buffer*/
    /*13*/  InvalidOffset,     /* Given offset is to great for the file to seek */
    /*20*/  FileNotClosed=20,       /* FB FilePool:Last open caused an error (not closed) */
    /*21*/  FileNotRemoved,         /* FB FilePool:Last remove caused an error  */
    /*22*/  FileNotRead,            /* FB FilePool:Last read caused an error    */
    /*23*/  FileNotWritten,         /* FB FilePool:Last write caused an error   */
    /*24*/  FileNotSeeked           /* FB FilePool:Last seek caused an error    */       
	    }	    	    

   /// <summary>
   /// Fixes the struct at 30 bytes (4 + 25 + 1), with the IecStringEx header overlaid at offset 0
   /// and the remaining bytes reserved behind it within the same block.
   /// </summary>
   [StructLayout(LayoutKind.Explicit,Size=4+25+1)] struct IecString25 { [FieldOffset(0)] public IecStringEx s; }


  }
#pragma warning restore 626,1591
