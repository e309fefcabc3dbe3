/*
 * Native value type; its CopyFrom leaves the destination as it was.
 */
using System.Runtime.CompilerServices;

internal struct NativeHandleHolder
{
	[SpecialName]
	public unsafe static void CopyFrom(NativeHandleHolder* destination, NativeHandleHolder* source)
	{
	}
}
