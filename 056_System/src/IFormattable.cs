/*
 * Contract for rendering a value with a format string and provider.
 */
namespace System
{
	public interface IFormattable
	{
		string ToString(string format, IFormatProvider formatProvider);
	}
}
