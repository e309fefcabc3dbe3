namespace System.Windows.Forms
{
    /// <summary>
    /// Grid column whose cells are edited in VariableAddressBox.
    /// </summary>
    public class DataGridViewVariableAddressBoxColumn : DataGridViewColumn
    {
        public DataGridViewVariableAddressBoxColumn()
            : base(new DataGridViewVariableAddressBoxCell())
        {
        }
    }

    /// <summary>
    /// Grid cell holding a PLC variable address as text, edited in VariableAddressBox.
    /// </summary>
    public class DataGridViewVariableAddressBoxCell : DataGridViewFilteredTextBoxCell
    {
        public override Type EditType
        {
            get { return typeof(VariableAddressBox); }
        }
    }
}
