/*
 * Inline TIME function over two uint TIME inputs; its body ignores both and always returns 0.
 */
using System.Iec61131Lib;

namespace JalsaRix
{
	[FUNCTION("TIME", IsInline=true)]
	public static class SUB_TIME
	{
		public static uint __Process(
		    [NameVisible(false)] [VAR_INPUT("TIME")] uint IN1,
		    [NameVisible(false)] [VAR_INPUT("TIME")] uint IN2
		)
		{
            return 0;
		}
	}
}
