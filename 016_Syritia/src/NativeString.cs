/*
 * A four-byte native string value whose copying goes through Module1.fdg and destruction through
 * Module1.fdj, both on raw pointers.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 4)]
public struct NativeString
{
	[SpecialName]
	public unsafe static void CopyFrom(NativeString* destination, NativeString* source)
	{
		Module1.fdg(destination, source);
	}

	[SpecialName]
	public unsafe static void Destroy(NativeString* value)
	{
		Module1.fdj(value);
	}
}
