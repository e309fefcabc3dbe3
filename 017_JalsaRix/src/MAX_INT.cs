/*
 * Returns the larger of two INT values, keeping IN1 on a tie, with no ENO output.
 */
namespace JalsaRix
{
	using Eclr;
	using Eclr.Pcos;
	using System.Iec61131Lib;
	[FUNCTION(VariableType.INT)]
	public class MAX_INT
	{
		public static short __Process([VAR_INPUT(VariableType.INT)][NameVisible( false)] short IN1, [VAR_INPUT(VariableType.INT)][NameVisible( false)] short IN2)
		{
			short OUT = IN1;
			if (IN2 > IN1)
			   OUT = IN2;
			return OUT;
		}
	}
}
