using System.Iec61131Lib;
using Eclr;
using Eclr.Pcos;
using System.Diagnostics.CodeAnalysis;

namespace JalsaRix
{
    /// <summary>
    /// Evaluates two variables for equality.
    /// </summary>
    [FUNCTION("BOOL")]
    public class EQ_STRING
    {
        /// <summary>
        /// Generated cod and marshaling of function bool __Process(IecStringEx IN1, IecStringEx IN2)
        /// </summary>
		public static unsafe bool __Process([VAR_INPUT("STRING", true)] ref IecStringEx IN1, 
                                            [VAR_INPUT("STRING", true)] ref IecStringEx IN2)
		{
			// The strings are equal only when FWUtils.StringCompare returns 0 for the two
			// zero-terminated strings.
			bool eq = false;
			if (FWUtils.StringCompare(IN1.GetIecString(), IN2.GetIecString()) == 0)
				eq = true;
			
			return eq;
		}
    }
}
