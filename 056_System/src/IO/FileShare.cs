/*
 * Sharing flags where only None can be used; every other member is marked obsolete as an error, so
 * any reference to it fails to compile.
 */
using System;

namespace System.IO
{
	[Flags]
	[Serializable]
	public enum FileShare
	{
		None = 0,
		[Obsolete("Currently not supported.", true)]
		Read = 1,
		[Obsolete("Currently not supported.", true)]
		Write = 2,
		[Obsolete("Currently not supported.", true)]
		ReadWrite = 3,
		[Obsolete("Currently not supported.", true)]
		Delete = 4
	}
}
