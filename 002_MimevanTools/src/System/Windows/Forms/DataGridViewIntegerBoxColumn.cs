namespace System.Windows.Forms
{
    /// <summary>
    /// Grid column whose cells are edited in IntegerBox.
    /// </summary>
    public class DataGridViewIntegerBoxColumn : DataGridViewColumn
    {
        public DataGridViewIntegerBoxColumn()
            : base(new DataGridViewIntegerBoxCell())
        {
        }
    }

    /// <summary>
    /// Grid cell holding a whole number as text, edited in IntegerBox.
    /// </summary>
    public class DataGridViewIntegerBoxCell : DataGridViewFilteredTextBoxCell
    {
        public override Type EditType
        {
            get { return typeof(IntegerBox); }
        }
    }
}
