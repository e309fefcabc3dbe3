/*
 * Native value type whose CopyFrom is empty and copies nothing.
 */
using System.Runtime.CompilerServices;

internal struct NativeEntry
{
	[SpecialName]
	public unsafe static void CopyFrom(NativeEntry* destination, NativeEntry* source)
	{
	}
}
