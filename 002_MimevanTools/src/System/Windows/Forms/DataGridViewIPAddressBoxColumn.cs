namespace System.Windows.Forms
{
    /// <summary>
    /// Grid column whose cells are edited in IPAddressBox.
    /// </summary>
    public class DataGridViewIPAddressBoxColumn : DataGridViewColumn
    {
        public DataGridViewIPAddressBoxColumn()
            : base(new DataGridViewIPAddressBoxCell())
        {
        }
    }

    /// <summary>
    /// Grid cell holding an IPv4 address as text, edited in IPAddressBox.
    /// </summary>
    public class DataGridViewIPAddressBoxCell : DataGridViewFilteredTextBoxCell
    {
        public override Type EditType
        {
            get { return typeof(IPAddressBox); }
        }
    }
}
