/*
 * Inline TIME function taking a uint TIME and an ANY_NUM by reference; it ignores both and always
 * returns 0.
 */
using System.Iec61131Lib;

namespace JalsaRix
{
	[FUNCTION("TIME", IsInline=true)]
	public static class DIV_TIME
	{
		public static uint __Process(
		    [VAR_INPUT("TIME")] [NameVisible(false)] uint IN1,
		    [VAR_INPUT("ANY_NUM", true)] [NameVisible(false)] ref Any IN2
		)
		{
            return 0;
		}
	}
}
