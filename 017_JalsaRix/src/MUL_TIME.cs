/*
 * Inline TIME function over a uint TIME and a by-reference ANY_NUM; the body ignores both,
 * returning 0.
 */
using System.Iec61131Lib;

namespace JalsaRix
{
	[FUNCTION("TIME", IsInline=true)]
	public static class MUL_TIME
	{
		public static uint __Process(
		    [NameVisible(false)] [VAR_INPUT("TIME")] uint IN1,
		    [NameVisible(false)] [VAR_INPUT("ANY_NUM", true)] ref Any IN2
		)
		{
            return 0;
		}
	}
}
