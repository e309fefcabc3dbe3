/*
 * Contract that returns a formatting object for a requested type.
 */
namespace System
{
	public interface IFormatProvider
	{
		object GetFormat(Type formatType);
	}
}
