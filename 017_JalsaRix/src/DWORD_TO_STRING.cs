using System;
using System.Iec61131Lib;
using Eclr;

namespace JalsaRix
{
	/// <summary>
	/// Formats a DWORD as text using FORMAT by way of FWUtils.ValueToString.
	/// </summary>
	[FUNCTION ("STRING")]
	public class DWORD_TO_STRING
	{

        /// <summary>
        /// Generated code and marshaling of function void __Process(out IecStringEx OUT, DWORD IN, IecStringEx FORMAT)
        /// </summary>
        public static unsafe void __Process(ref IecStringEx DWORD_TO_STRING, 
                                            [VAR_INPUT("DWORD")]UInt32 IN, 
                                            [VAR_INPUT("STRING", true)] ref IecStringEx FORMAT)
        {
            // The value is copied into a local so its address can be passed as a pointer.
            UInt32 D = IN;
            FWUtils.ValueToString(ref DWORD_TO_STRING, FWUtils.IecType.DWORD, ref FORMAT, &D);
        }

        /// <summary>
        /// Generated code and marshaling of function bool __Process_ENO(out IecStringEx OUT, DWORD IN, IecStringEx FORMAT)
        /// </summary>
        public static unsafe bool __Process_ENO(ref IecStringEx DWORD_TO_STRING, 
                                                [VAR_INPUT("DWORD")]UInt32 IN, 
                                                [VAR_INPUT("STRING", true)] ref IecStringEx FORMAT)
        {
            bool eno;
            UInt32 D = IN;
            // Success is reported by ValueToString through eno.
            FWUtils.ValueToString(out eno, ref DWORD_TO_STRING, FWUtils.IecType.DWORD, ref FORMAT, &D);
            return eno;
        }
	}
}
