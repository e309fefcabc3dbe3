/*
 * Reports the error log's maximum list size and current error count each time Execute turns true,
 * and zeroes both and Done when it turns false. bLastExecute holds the previous Execute, so a
 * level held across calls does nothing.
 */
using System.Iec61131Lib;
using Eclr;

namespace JalsaRix
{
	[FUNCTION_BLOCK]
	public class GET_ERROR_CATALOG
	{
		[VAR_INPUT("BOOL")]
		public bool Execute;
		[VAR_OUTPUT("BOOL")]
		public bool Done;
		[VAR_OUTPUT("UINT")]
		public ushort TableSize;
		[VAR_OUTPUT("UINT")]
		public ushort ErrorAmount;

		bool bLastExecute;			// Detect changes on the execute input

		public GET_ERROR_CATALOG()
		{
		}

		public void __Init()
		{
		}

		public void __Process()
		{
			// Only one run at each change of "Execute"
			if (Execute != bLastExecute)
			{
				// This is updated before branching, so each edge is handled exactly once.
				bLastExecute = Execute;

				if (Execute == true)
				{
					// The casts to ushort keep only the low 16 bits of each count.
					TableSize = (ushort)ErrorLog.GetMaximumErrorListSize();
					ErrorAmount = (ushort)ErrorLog.GetCurrentNumberOfErrors();
					Done = true;
				}
				else
				{
					TableSize = 0;
					ErrorAmount = 0;
					Done = false;
				}
			}
		}
	}
}
