/*
 * Access modes where ReadWrite, 3, equals Read, 1, combined with Write, 2.
 */
namespace System.IO
{
	public enum FileAccess
	{
		Read = 1,
		Write,
		ReadWrite = 3
	}
}
