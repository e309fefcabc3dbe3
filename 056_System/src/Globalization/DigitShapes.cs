/*
 * Three choices for how digits are shaped when text is displayed.
 */
namespace System.Globalization
{
	public enum DigitShapes
	{
		Context,
		None,
		NativeNational
	}
}
