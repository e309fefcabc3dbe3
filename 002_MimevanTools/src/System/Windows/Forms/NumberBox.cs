using System.Globalization;
using System.Text.RegularExpressions;

namespace System.Windows.Forms
{
    /// <summary>
    /// Text box that takes only a decimal number, with an optional minus sign and the current
    /// culture's decimal separator (the callers parse it with float.Parse and double.Parse).
    /// </summary>
    public class NumberBox : FilteredTextBox
    {
        protected override bool Accepts(string text)
        {
            string separator = Regex.Escape(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
            return Regex.IsMatch(text, @"^-?\d*(" + separator + @"\d*)?$");
        }
    }
}
