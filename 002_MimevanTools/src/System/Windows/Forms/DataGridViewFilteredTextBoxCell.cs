using System.Drawing;

namespace System.Windows.Forms
{
    /// <summary>
    /// Grid cell holding text that is edited in a FilteredTextBox, named by the cell's
    /// EditType. It derives from DataGridViewCell, not DataGridViewTextBoxCell, because Mono's
    /// DataGridViewTextBoxCell puts its own text box in place of the editing control.
    /// </summary>
    public abstract class DataGridViewFilteredTextBoxCell : DataGridViewCell
    {
        public override Type ValueType
        {
            get { return typeof(string); }
        }

        public override Type FormattedValueType
        {
            get { return typeof(string); }
        }

        public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle)
        {
            base.InitializeEditingControl(rowIndex, initialFormattedValue, dataGridViewCellStyle);
            TextBox textBox = (TextBox)DataGridView.EditingControl;
            textBox.BorderStyle = BorderStyle.None;
            textBox.Text = initialFormattedValue as string;
        }

        public override void DetachEditingControl()
        {
            base.DetachEditingControl();
            // Mono's grid keeps the editing control after the edit, so a check box cell edited next read its value from
            // this box and its edit never ended: release it through the grid's internal setter, as Mono's own cells do.
            if (DataGridView != null)
            {
                typeof(DataGridView).GetProperty("EditingControlInternal", Reflection.BindingFlags.Instance | Reflection.BindingFlags.NonPublic)?.SetValue(DataGridView, null);
            }
        }

        public override bool KeyEntersEditMode(KeyEventArgs e)
        {
            return !e.Control && !e.Alt
                && ((e.KeyCode >= Keys.D0 && e.KeyCode <= Keys.Z) || (e.KeyCode >= Keys.NumPad0 && e.KeyCode <= Keys.Divide) || (e.KeyCode >= Keys.OemSemicolon && e.KeyCode <= Keys.OemBackslash));
        }

        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates cellState, object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            bool editing = rowIndex >= 0 && IsInEditMode;
            bool selected = (cellState & DataGridViewElementStates.Selected) != 0 && !editing;
            using (Brush brush = new SolidBrush(selected ? cellStyle.SelectionBackColor : cellStyle.BackColor))
            {
                graphics.FillRectangle(brush, cellBounds);
            }
            PaintBorder(graphics, clipBounds, cellBounds, cellStyle, advancedBorderStyle);
            if (editing)
            {
                return;
            }
            TextRenderer.DrawText(graphics, formattedValue as string, cellStyle.Font, Rectangle.Inflate(cellBounds, -2, 0), selected ? cellStyle.SelectionForeColor : cellStyle.ForeColor,
                TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix | TextFormatFlags.SingleLine);
        }
    }
}
