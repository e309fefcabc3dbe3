using System.Globalization;
using System.Text.RegularExpressions;

namespace System.Windows.Forms
{
    /// <summary>
    /// Text box that takes only a non-negative whole number (UInt32).
    /// </summary>
    public class UnsignedIntegerBox : FilteredTextBox
    {
        protected override bool Accepts(string text)
        {
            uint value;
            return text.Length == 0
                || (Regex.IsMatch(text, @"^\d+$") && uint.TryParse(text, NumberStyles.None, CultureInfo.InvariantCulture, out value));
        }
    }
}
