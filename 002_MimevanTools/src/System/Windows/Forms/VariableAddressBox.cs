using System.Text.RegularExpressions;

namespace System.Windows.Forms
{
    /// <summary>
    /// Text box that takes a PLC variable address as the address resolver reads it: the area
    /// letters, the offset and an optional bit after a dot, e.g. "M10.3", "VW100" or "D200".
    /// </summary>
    public class VariableAddressBox : FilteredTextBox
    {
        protected override bool Accepts(string text)
        {
            return Regex.IsMatch(text, @"^([A-Za-z]+\d*(\.\d*)?)?$");
        }
    }
}
