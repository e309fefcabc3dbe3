namespace System.Windows.Forms
{
    /// <summary>
    /// Grid column whose cells are edited in UnsignedIntegerBox.
    /// </summary>
    public class DataGridViewUnsignedIntegerBoxColumn : DataGridViewColumn
    {
        public DataGridViewUnsignedIntegerBoxColumn()
            : base(new DataGridViewUnsignedIntegerBoxCell())
        {
        }
    }

    /// <summary>
    /// Grid cell holding a non-negative whole number as text, edited in UnsignedIntegerBox.
    /// </summary>
    public class DataGridViewUnsignedIntegerBoxCell : DataGridViewFilteredTextBoxCell
    {
        public override Type EditType
        {
            get { return typeof(UnsignedIntegerBox); }
        }
    }
}
