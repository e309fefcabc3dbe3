namespace System.Windows.Forms
{
    /// <summary>
    /// Text box that takes a variable name, where '#' may also stand for the number that a
    /// batch of names or addresses is generated with (as in "Var#" or "VX#").
    /// </summary>
    public class VariableNameBox : FilteredTextBox
    {
        protected override bool Accepts(string text)
        {
            return VariableNameBox2.IsVariableName(text.Replace('#', '0'));
        }
    }
}
