/*
 * Maps a DINT to TIME by returning 0 for any input; there is no ENO variant.
 */
using System.Iec61131Lib;

namespace JalsaRix
{
	[FUNCTION("TIME", IsInline=true)]
	public static class DINT_TO_TIME
	{
		public static uint __Process(
		    [VAR_INPUT("DINT")] [NameVisible(false)] int IN
		)
		{
            return 0;
		}
	}
}
