/*
 * Lets a single click on a data cell start editing it, and opens the list of a combo box cell at
 * once.
 */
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
            // Header clicks (index -1) and clicks during an edit are left to the base grid.
            if (e.RowIndex < 0 || e.ColumnIndex < 0 || IsCurrentCellInEditMode)
            {
                return;
            }
            // BeginEdit returns false when the cell cannot enter edit mode, such as a read-only
            // cell, and then nothing opens.
            if (BeginEdit(true))
            {
                ComboBox comboBox = EditingControl as ComboBox;
                if (comboBox != null)
                {
                    comboBox.DroppedDown = true;
                }
            }
        }

        protected override void OnEditingControlShowing(DataGridViewEditingControlShowingEventArgs e)
        {
            // This runs before the base raises EditingControlShowing, so user handlers see the
            // control after this step.
            DataGridViewComboBoxCellValue.OpenAtShownItem(this, e);
            base.OnEditingControlShowing(e);
        }
    }
}
