/*
 * Indexes known cultures from zero upward; None, at -1, lies outside that range.
 */
namespace System.Globalization
{
	internal enum CultureIndex
	{
		None = -1,
		Invariant,
		de,
		de_DE,
		en,
		en_US,
		en_GB
	}
}
