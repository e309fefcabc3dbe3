/*
 * Gives this module the hash code of the string "DP" as its code.
 */
using System.Windows.Forms;

namespace PelmeDor.Common
{
	public static class DPModule
	{
		public static int GetCode() {
			return "DP".GetHashCode();
		}
	}
}
