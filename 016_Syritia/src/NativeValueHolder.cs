/*
 * Native value type; CopyFrom has no body and changes nothing.
 */
using System.Runtime.CompilerServices;

internal struct NativeValueHolder
{
	[SpecialName]
	public unsafe static void CopyFrom(NativeValueHolder* destination, NativeValueHolder* source)
	{
	}
}
