/*
 * Field layout choices numbered 0, 2 and 3, with 1 left unused.
 */
namespace System.Runtime.InteropServices
{
	public enum LayoutKind
	{
		Sequential,
		Explicit = 2,
		Auto = 3
	}
}
