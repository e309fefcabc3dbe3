/*
 * Contract that formats one argument using a format string and provider.
 */
namespace System
{
	public interface ICustomFormatter
	{
		string Format(string format, object arg, IFormatProvider formatProvider);
	}
}
