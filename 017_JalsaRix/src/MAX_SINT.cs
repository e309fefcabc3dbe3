/*
 * Returns the larger of two SINT values, keeping IN1 on a tie, with no ENO output.
 */
namespace JalsaRix
{
	using Eclr;
	using Eclr.Pcos;
	using System.Iec61131Lib;
	[FUNCTION(VariableType.SINT)]
	public class MAX_SINT
	{
		public static sbyte __Process([VAR_INPUT(VariableType.SINT)][NameVisible( false)] sbyte IN1, [VAR_INPUT(VariableType.SINT)][NameVisible( false)] sbyte IN2)
		{
			sbyte OUT = IN1;
			if (IN2 > IN1)
			   OUT = IN2;
			return OUT;
		}
	}
}
