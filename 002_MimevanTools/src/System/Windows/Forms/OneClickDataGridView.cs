namespace System.Windows.Forms
{
    /// <summary>
    /// Grid that starts editing a cell on the first click, instead of first selecting it.
    /// </summary>
    public class OneClickDataGridView : DataGridView
    {
        protected override void OnCellClick(DataGridViewCellEventArgs e)
        {
            base.OnCellClick(e);
            if (e.RowIndex < 0 || e.ColumnIndex < 0 || IsCurrentCellInEditMode)
            {
                return;
            }
            if (BeginEdit(true))
            {
                ComboBox comboBox = EditingControl as ComboBox;
                if (comboBox != null)
                {
                    // Under Mono a list bound to a table opens at the table's current row, not at the cell's
                    // shown value, and a click elsewhere would commit that row: it opens at the value.
                    int shown = comboBox.FindStringExact(CurrentCell.Value as string);
                    if (shown >= 0) comboBox.SelectedIndex = shown;
                    comboBox.DroppedDown = true;
                }
            }
        }

        protected override void OnEditingControlShowing(DataGridViewEditingControlShowingEventArgs e)
        {
            // Under Mono a list bound to a table opens at its first item, not at the one the cell shows, and a list
            // left without a pick commits it: the list starts at the cell's item.
            ComboBox comboBox = e.Control as ComboBox;
            int index = comboBox?.FindStringExact(CurrentCell.FormattedValue as string) ?? -1;
            if (index >= 0) comboBox.SelectedIndex = index;
            base.OnEditingControlShowing(e);
        }
    }
}
