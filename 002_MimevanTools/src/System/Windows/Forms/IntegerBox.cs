using System.Globalization;
using System.Text.RegularExpressions;

namespace System.Windows.Forms
{
    /// <summary>
    /// Text box that takes only a whole number (Int32), with an optional minus sign.
    /// </summary>
    public class IntegerBox : FilteredTextBox
    {
        protected override bool Accepts(string text)
        {
            int value;
            return text.Length == 0 || text == "-"
                || (Regex.IsMatch(text, @"^-?\d+$") && int.TryParse(text, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out value));
        }
    }
}
