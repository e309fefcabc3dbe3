using System;
using System.Iec61131Lib;
using Eclr;

namespace JalsaRix
{
	/// <summary>
	/// Formats a DINT as text using FORMAT. All of the formatting is delegated to
	/// FWUtils.ValueToString.
	/// </summary>
	[FUNCTION ("STRING")]
	public class DINT_TO_STRING
	{
        /// <summary>
        /// Generated code and marshaling of function void __Process(out IecStringEx OUT, DINT IN, IecStringEx FORMAT)
        /// </summary>
        public static unsafe void __Process(ref IecStringEx DINT_TO_STRING, 
                                            [VAR_INPUT("DINT")]int IN, 
                                            [VAR_INPUT("STRING", true)] ref IecStringEx FORMAT)
        {
            // The value is copied into a local so a pointer to it can be passed to ValueToString.
            Int32 D = IN;
            FWUtils.ValueToString(ref DINT_TO_STRING, FWUtils.IecType.DINT, ref FORMAT, &D);
        }

        /// <summary>
        /// Generated code and marshaling of function bool __Process_ENO(out IecStringEx OUT, DINT IN, IecStringEx FORMAT)
        /// </summary>
        public static unsafe bool __Process_ENO(ref IecStringEx DINT_TO_STRING, 
                                                [VAR_INPUT("DINT")] int IN, 
                                                [VAR_INPUT("STRING", true)]ref IecStringEx FORMAT)
        {
            bool eno;
            Int32 D = IN;
            // The ENO variant gets its success flag from ValueToString instead of aborting.
            FWUtils.ValueToString(out eno, ref DINT_TO_STRING, FWUtils.IecType.DINT, ref FORMAT, &D);
            return eno;
        }
	}
}
