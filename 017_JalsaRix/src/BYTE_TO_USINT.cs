/*
 * BYTE and USINT share the C# byte type here, so the value passes through unchanged.
 */
using System.Iec61131Lib;

namespace JalsaRix
{
	[FUNCTION("USINT", IsInline=true)]
	public static class BYTE_TO_USINT
	{
		public static byte __Process(
		    [VAR_INPUT("BYTE")] [NameVisible(false)] byte IN
		)
		{
		    return IN;
		}
	
        /// <summary>
        /// Always reports success, since the conversion is an identity.
        /// </summary>
        public static bool __Process_ENO(
            out byte OUT,
            [VAR_INPUT("BYTE")] [NameVisible(false)] byte IN
        )
        {
            OUT = BYTE_TO_USINT.__Process(IN);
            
            return true;
        }
    }
}
