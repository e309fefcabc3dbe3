/*
 * Native value type with an empty CopyFrom that copies nothing.
 */
using System.Runtime.CompilerServices;

internal struct NativeTraits
{
	[SpecialName]
	public unsafe static void CopyFrom(NativeTraits* destination, NativeTraits* source)
	{
	}
}
