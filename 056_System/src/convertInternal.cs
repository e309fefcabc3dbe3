/*
 * Conversion helpers with fixed results: string-to-double parsing returns false and the byte-order
 * check returns true.
 */
namespace System {
    using System.Runtime.CompilerServices;
    
    internal static class ConvertInternal {
        internal unsafe static bool StringToDouble(byte* pChars, ref double result)
        {
        	#region VM
        	return false;
        	#endregion
        }
        
        internal static bool IsLittleEndian() 
        {
        	#region VM
        	return true;
        	#endregion
        }
    }
}
