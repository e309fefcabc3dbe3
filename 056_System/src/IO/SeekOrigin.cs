/*
 * Reference points for a seek: start, current position, or end.
 */
namespace System.IO
{
	public enum SeekOrigin
	{
		Begin,
		Current,
		End
	}
}
