/*
 * Adds a DataGridView column whose cells hold a bool and draw a radio button, and makes a click
 * act as a single choice within that column. The cell handles the click itself: it clears every
 * other checked radio cell at the same column index, checks itself, then has its owning column
 * raise RadioButtonClicked. No editing control is used, so the value changes only through clicks,
 * Checked or Value.
 */
using System.ComponentModel;
using System.Drawing;

namespace System.Windows.Forms
{
    /// <summary>
    /// Grid column of radio buttons: clicking one checks it and clears the others in the
    /// column.
    /// </summary>
    public class DataGridViewRadioButtonColumn : DataGridViewColumn
    {
        /// <summary>
        /// Raised after a click has checked a cell of the column; the sender is the cell.
        /// </summary>
        public event RadioButtonClickedHandler RadioButtonClicked;

        /// <summary>
        /// The cell passed to the base becomes the column's CellTemplate, so new rows get radio
        /// cells.
        /// </summary>
        public DataGridViewRadioButtonColumn()
            : base(new DataGridViewRadioButtonCell())
        {
        }

        internal void OnRadioButtonClicked(DataGridViewRadioButtonCell cell)
        {
            // OnClick sets Checked before this call, so the flag passed here reflects the click
            // just made.
            RadioButtonClicked?.Invoke(cell, cell.Checked);
        }
    }

    /// <summary>
    /// Grid cell showing a radio button; a click checks it and clears the other radio buttons
    /// of its column.
    /// </summary>
    public class DataGridViewRadioButtonCell : DataGridViewCell
    {
        public bool Checked
        {
            // Any Value that is not a bool, including null or DBNull, reads as unchecked.
            get { return Value is bool && (bool)Value; }
            set { Value = value; }
        }

        public override Type ValueType
        {
            get { return typeof(bool); }
        }

        public override Type FormattedValueType
        {
            get { return typeof(bool); }
        }

        public override Type EditType
        {
            // A null EditType means the grid shows no editing control for this cell.
            get { return null; }
        }

        protected override object GetFormattedValue(object value, int rowIndex, ref DataGridViewCellStyle cellStyle, TypeConverter valueTypeConverter, TypeConverter formattedValueTypeConverter, DataGridViewDataErrorContexts context)
        {
            // Values that are not bools display as unchecked, in line with Checked.
            return value is bool && (bool)value;
        }

        protected override void OnClick(DataGridViewCellEventArgs e)
        {
            base.OnClick(e);
            // After base handling, a cell not yet in a grid or a read-only cell ignores the click.
            if (DataGridView == null || ReadOnly)
            {
                return;
            }
            // Every row is visited. With rows 0 to 4 and row 2 checked, clicking row 4 clears row
            // 2 first. Cells of another type in this column are skipped.
            for (int i = 0; i < DataGridView.Rows.Count; i++)
            {
                DataGridViewRadioButtonCell cell = DataGridView.Rows[i].Cells[e.ColumnIndex] as DataGridViewRadioButtonCell;
                if (cell != null && cell != this && cell.Checked)
                {
                    cell.Checked = false;
                }
            }
            // Set after the loop, so the clicked cell ends up checked even if it already was.
            Checked = true;
            DataGridViewRadioButtonColumn column = OwningColumn as DataGridViewRadioButtonColumn;
            if (column != null)
            {
                column.OnRadioButtonClicked(this);
            }
        }

        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates cellState, object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            // Selected cells are filled with the selection back colour, so the row highlight
            // covers this cell too.
            bool selected = (cellState & DataGridViewElementStates.Selected) != 0;
            using (Brush brush = new SolidBrush(selected ? cellStyle.SelectionBackColor : cellStyle.BackColor))
            {
                graphics.FillRectangle(brush, cellBounds);
            }
            PaintBorder(graphics, clipBounds, cellBounds, cellStyle, advancedBorderStyle);
            // The glyph is at most 13 pixels with a 1-pixel margin on each side. A 20 by 10 cell
            // gives an 8-pixel glyph, and cells 2 pixels or less in either direction draw none.
            int size = Math.Min(13, Math.Min(cellBounds.Width, cellBounds.Height) - 2);
            if (size > 0)
            {
                // Centred: in a 40 by 20 cell at (0,0) with size 13, the glyph starts at (13, 3).
                Rectangle glyph = new Rectangle(cellBounds.X + (cellBounds.Width - size) / 2, cellBounds.Y + (cellBounds.Height - size) / 2, size, size);
                ControlPaint.DrawRadioButton(graphics, glyph, value is bool && (bool)value ? ButtonState.Checked : ButtonState.Normal);
            }
        }
    }
}
