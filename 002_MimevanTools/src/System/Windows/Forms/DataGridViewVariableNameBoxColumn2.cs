namespace System.Windows.Forms
{
    /// <summary>
    /// Grid column whose cells are edited in VariableNameBox2.
    /// </summary>
    public class DataGridViewVariableNameBoxColumn2 : DataGridViewColumn
    {
        public DataGridViewVariableNameBoxColumn2()
            : base(new DataGridViewVariableNameBoxCell2())
        {
        }
    }

    /// <summary>
    /// Grid cell holding a variable name as text, edited in VariableNameBox2.
    /// </summary>
    public class DataGridViewVariableNameBoxCell2 : DataGridViewFilteredTextBoxCell
    {
        public override Type EditType
        {
            get { return typeof(VariableNameBox2); }
        }
    }
}
