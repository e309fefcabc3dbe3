/*
 * Type flags, each a power of two, so several combine into one value.
 */
using System;

namespace System
{
	[Flags]
	public enum TypeInternalFlags
	{
		IsGenericType = 2,
		IsEnum = 4,
		IsInterface = 32,
		IsExplicitLayout = 0x80,
		IsDelegate = 0x100,
		IsNative = 0x200
	}
}
