namespace System.Windows.Forms
{
    /// <summary>
    /// Grid column whose cells are edited in VariableNameBox.
    /// </summary>
    public class DataGridViewVariableNameBoxColumn : DataGridViewColumn
    {
        public DataGridViewVariableNameBoxColumn()
            : base(new DataGridViewVariableNameBoxCell())
        {
        }
    }

    /// <summary>
    /// Grid cell holding a variable name as text, edited in VariableNameBox.
    /// </summary>
    public class DataGridViewVariableNameBoxCell : DataGridViewFilteredTextBoxCell
    {
        public override Type EditType
        {
            get { return typeof(VariableNameBox); }
        }
    }
}
