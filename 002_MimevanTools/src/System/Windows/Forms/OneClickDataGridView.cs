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
                    // Mono's combo cell opens a listed box on the list's first item: start it on the item the cell shows,
                    // so a list left without a pick keeps the cell's value.
                    int shown = comboBox.FindStringExact(CurrentCell.Value as string ?? "");
                    if (shown >= 0) comboBox.SelectedIndex = shown;
                    comboBox.DroppedDown = true;
                }
            }
        }

        protected override void OnEditingControlShowing(DataGridViewEditingControlShowingEventArgs e)
        {
            DataGridViewComboBoxCellValue.OpenAtShownItem(this, e);
            base.OnEditingControlShowing(e);
        }
    }
}
