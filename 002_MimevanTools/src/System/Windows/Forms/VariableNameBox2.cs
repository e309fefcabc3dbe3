using System.Text.RegularExpressions;

namespace System.Windows.Forms
{
    /// <summary>
    /// Text box that takes only a variable name: a letter or underscore first, then letters,
    /// digits and underscores, with no two underscores in a row.
    /// </summary>
    public class VariableNameBox2 : FilteredTextBox
    {
        protected override bool Accepts(string text)
        {
            return IsVariableName(text);
        }

        internal static bool IsVariableName(string text)
        {
            return Regex.IsMatch(text, @"^([A-Za-z_][A-Za-z0-9_]*)?$") && !text.Contains("__");
        }
    }
}
