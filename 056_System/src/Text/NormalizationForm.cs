/*
 * Unicode normalization forms numbered 1, 2, 5 and 6.
 */
namespace System.Text
{
	public enum NormalizationForm
	{
		FormC = 1,
		FormD,
		FormKC = 5,
		FormKD
	}
}
