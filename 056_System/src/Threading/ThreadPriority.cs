/*
 * Five thread priorities, lowest to highest, stored as unsigned 16-bit values.
 */
using System;

namespace System.Threading
{
	[CLSCompliant(false)]
	public enum ThreadPriority : ushort
	{
		Lowest,
		BelowNormal,
		Normal,
		AboveNormal,
		Highest
	}
}
