/*
 * Inline TIME function over two uint TIME inputs; its body ignores both and always returns 0.
 */
using System.Iec61131Lib;

namespace JalsaRix
{
	[FUNCTION("TIME", IsInline=true)]
	public static class ADD_TIME
	{
		public static uint __Process(
		    [VAR_INPUT("TIME")] [NameVisible(false)] uint IN1,
		    [VAR_INPUT("TIME")] [NameVisible(false)] uint IN2
		)
		{
            return 0;
		}
	}
}
