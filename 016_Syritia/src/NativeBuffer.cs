/*
 * A 28-byte native value whose copy and release are forwarded to Module1.fjw and Module1.fjx.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 28)]
internal struct NativeBuffer
{
	[SpecialName]
	public unsafe static void CopyFrom(NativeBuffer* destination, NativeBuffer* source)
	{
		Module1.fjw(destination, source);
	}

	[SpecialName]
	public unsafe static void Release(NativeBuffer* value)
	{
		Module1.fjx(value);
	}
}
