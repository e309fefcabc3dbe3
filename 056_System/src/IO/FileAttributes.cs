/*
 * File attribute flags, each on its own bit, so they combine freely.
 */
using System;

namespace System.IO
{
	[Flags]
	public enum FileAttributes
	{
		ReadOnly = 1,
		Hidden = 2,
		Directory = 0x10,
		Normal = 0x80
	}
}
