namespace JalsaRix
{
	using Eclr;
	using Eclr.Pcos;
	using System.Iec61131Lib;
	[FUNCTION(VariableType.REAL)]
	public class MAX_REAL
	{
		/// <summary>
		/// Returns the larger REAL. Because comparisons with NaN are false, a NaN in either input
		/// yields IN1.
		/// </summary>
		public static float __Process([VAR_INPUT(VariableType.REAL)][NameVisible( false)] float IN1, [VAR_INPUT(VariableType.REAL)][NameVisible( false)] float IN2)
		{
			float OUT = IN1;
			if (IN2 > IN1)
			   OUT = IN2;
			return OUT;
		}

		/// <summary>
		/// Computes the same result as __Process and reports infinities and NaNs through ENO. OUT
		/// is written even when ENO is false.
		/// </summary>
		public static unsafe bool __Process_ENO(out float OUT, [VAR_INPUT(VariableType.REAL)][NameVisible( false)] float IN1, [VAR_INPUT(VariableType.REAL)][NameVisible( false)] float IN2)
		{
			OUT =  __Process(IN1, IN2);
			uint wIN1 = *(uint*)&IN1;
			uint wIN2 = *(uint*)&IN2;
			return ((wIN1 & 0x7FFFFFFF) != 0x7F800000) &&
				   ((wIN1 & 0x7FFFFFFF) <= 0x7F800000) &&
				   ((wIN2 & 0x7FFFFFFF) != 0x7F800000) &&
				   ((wIN2 & 0x7FFFFFFF) <= 0x7F800000);
		}
	}
}
