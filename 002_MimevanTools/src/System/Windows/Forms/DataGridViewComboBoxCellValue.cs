using System.Data;

namespace System.Windows.Forms
{
    /// <summary>
    /// The value chosen in a grid's combo box cell.
    /// </summary>
    public static class DataGridViewComboBoxCellValue
    {
        /// <summary>
        /// The chosen item's value member ("Value" unless the cell names another): under Mono a combo box cell bound to a
        /// table keeps the "Name" it shows rather than its value member, or the chosen row itself. Any other cell, or a name
        /// no item has, gives the cell's own value.
        /// </summary>
        public static object ChosenValue(this DataGridViewCell cell)
        {
            string member = (cell as DataGridViewComboBoxCell)?.ValueMember;
            if (string.IsNullOrEmpty(member)) member = "Value";
            if (cell.Value is DataRowView chosen) return chosen[member];
            if ((cell as DataGridViewComboBoxCell)?.DataSource is DataTable table)
            {
                foreach (DataRow item in table.Rows)
                {
                    if (item["Name"] as string == cell.Value as string) return item[member];
                }
            }
            return cell.Value;
        }

        /// <summary>
        /// What a combo box cell bound to a table holds for a value of its value member: on Windows the value itself (.NET
        /// looks a bound cell's value up among its value members, and raises DataError for any other); under Mono, whose
        /// cell shows its value as it is, the "Name" of that value's item (read back through ChosenValue). A value no item
        /// has is given as it is.
        /// </summary>
        public static object ValueFor(this DataGridViewComboBoxCell cell, object value)
        {
            if (Environment.OSVersion.Platform == PlatformID.Win32NT || !(cell.DataSource is DataTable table)) return value;
            string member = string.IsNullOrEmpty(cell.ValueMember) ? "Value" : cell.ValueMember;
            foreach (DataRow item in table.Rows)
            {
                if (Convert.ToString(item[member]) == Convert.ToString(value)) return item["Name"];
            }
            return value;
        }

        /// <summary>
        /// A grid's EditingControlShowing handler: under Mono a combo box cell's list bound to a table opens at the item last
        /// picked from that table (at first its first item), not at the one the cell shows, and a list left without a pick
        /// commits it; the list starts at the cell's item (the one of its text, else the one whose value member the cell
        /// holds), and at none for an empty cell.
        /// </summary>
        public static void OpenAtShownItem(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            ComboBox comboBox = e.Control as ComboBox;
            DataGridViewCell cell = ((DataGridView)sender).CurrentCell;
            int index = comboBox?.FindStringExact(cell.FormattedValue as string) ?? -1;
            if (index >= 0) comboBox.SelectedIndex = index;
            else if (comboBox != null && Convert.ToString(cell.Value) == "" && Environment.OSVersion.Platform != PlatformID.Win32NT)
            {
                // Mono's list set to none from another item follows its table's position to the first item; set to none
                // again from there, it stays at none.
                comboBox.SelectedIndex = -1;
                comboBox.SelectedIndex = -1;
            }
            else if (comboBox?.DataSource != null && cell.Value != null) comboBox.SelectedValue = cell.Value;
        }
    }
}
