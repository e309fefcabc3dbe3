/*
 * Two reset modes stored as unsigned 16-bit values, hence not CLS-compliant.
 */
using System;

namespace System.Threading
{
	[CLSCompliant(false)]
	public enum EventResetMode : ushort
	{
		AutoReset,
		ManualReset
	}
}
