/*
 * Returns the larger of two DINT values, keeping IN1 on a tie, with no ENO output.
 */
namespace JalsaRix
{
	using Eclr;
	using Eclr.Pcos;
	using System.Iec61131Lib;
	[FUNCTION(VariableType.DINT)]
	public class MAX_DINT
	{
		public static int __Process([VAR_INPUT(VariableType.DINT)][NameVisible( false)] int IN1, [VAR_INPUT(VariableType.DINT)][NameVisible( false)] int IN2)
		{
			int OUT = IN1;
			if(IN2 > IN1)
			   OUT = IN2;
			return OUT;
		}
	}
}
