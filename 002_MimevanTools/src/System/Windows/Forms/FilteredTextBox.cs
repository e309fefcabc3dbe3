/*
 * Checks typing and pasting by building the text that would result and asking the subclass's
 * Accepts, and swallows any input it refuses. Accepts also sees partial input, so it has to allow
 * prefixes of valid text. The same control fulfils the grid's editing-control contract: while a
 * grid is attached, every text change marks the current cell dirty so the grid later reads the
 * text back.
 */
using System.Drawing;

namespace System.Windows.Forms
{
    /// <summary>
    /// Text box that refuses a keystroke or a paste when the text it would make is not
    /// acceptable, and that serves as the editing control of the matching grid cell.
    /// </summary>
    public abstract class FilteredTextBox : TextBox, IDataGridViewEditingControl
    {
        /// <summary>
        /// Set by the grid while this box is its editing control and null otherwise, which turns
        /// off the dirty notification.
        /// </summary>
        private DataGridView editingControlDataGridView;
        private int editingControlRowIndex;
        private bool editingControlValueChanged;

        /// <summary>
        /// Whether the text, complete or still being typed, is acceptable.
        /// </summary>
        protected abstract bool Accepts(string text);

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            // Control characters such as BackSpace are never checked, so deleting can leave text
            // that Accepts would refuse. Typing '5' over the selected "2" in "123" tests "153".
            if (!e.Handled && !char.IsControl(e.KeyChar) && !Accepts(ReplaceSelection(e.KeyChar.ToString())))
            {
                e.Handled = true;
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            // These are the paste shortcuts TextBox handles when ShortcutsEnabled is on.
            // SuppressKeyPress also stops the KeyPress that would follow.
            if (!e.Handled && ShortcutsEnabled && (e.KeyData == (Keys.Control | Keys.V) || e.KeyData == (Keys.Shift | Keys.Insert))
                && !Accepts(ReplaceSelection(Clipboard.GetText())))
            {
                e.Handled = true;
                e.SuppressKeyPress = true;
            }
        }

        private string ReplaceSelection(string text)
        {
            // With "abcd", SelectionStart 1 and SelectionLength 2, inserting "X" gives "aXd".
            return Text.Remove(SelectionStart, SelectionLength).Insert(SelectionStart, text);
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            if (editingControlDataGridView != null)
            {
                editingControlValueChanged = true;
                // Marking the cell dirty makes the grid treat the edit as a change to commit.
                editingControlDataGridView.NotifyCurrentCellDirty(true);
            }
        }

        DataGridView IDataGridViewEditingControl.EditingControlDataGridView
        {
            get { return editingControlDataGridView; }
            set { editingControlDataGridView = value; }
        }

        object IDataGridViewEditingControl.EditingControlFormattedValue
        {
            get { return Text; }
            // A value that is not a string sets Text to null, which a TextBox shows as empty.
            set { Text = value as string; }
        }

        int IDataGridViewEditingControl.EditingControlRowIndex
        {
            get { return editingControlRowIndex; }
            set { editingControlRowIndex = value; }
        }

        bool IDataGridViewEditingControl.EditingControlValueChanged
        {
            get { return editingControlValueChanged; }
            set { editingControlValueChanged = value; }
        }

        Cursor IDataGridViewEditingControl.EditingPanelCursor
        {
            get { return Cursors.IBeam; }
        }

        bool IDataGridViewEditingControl.RepositionEditingControlOnValueChange
        {
            get { return false; }
        }

        void IDataGridViewEditingControl.ApplyCellStyleToEditingControl(DataGridViewCellStyle dataGridViewCellStyle)
        {
            Font = dataGridViewCellStyle.Font;
            ForeColor = dataGridViewCellStyle.ForeColor;
            // Alpha is forced to 255 because a TextBox rejects a transparent back colour.
            BackColor = Color.FromArgb(255, dataGridViewCellStyle.BackColor);
        }

        bool IDataGridViewEditingControl.EditingControlWantsInputKey(Keys keyData, bool dataGridViewWantsInputKey)
        {
            // Left, Right, Home, End and Delete always stay in the box for caret moves and
            // deletion. Other keys stay in the box only when the grid does not want them.
            switch (keyData & Keys.KeyCode)
            {
                case Keys.Left:
                case Keys.Right:
                case Keys.Home:
                case Keys.End:
                case Keys.Delete:
                    return true;
                default:
                    return !dataGridViewWantsInputKey;
            }
        }

        object IDataGridViewEditingControl.GetEditingControlFormattedValue(DataGridViewDataErrorContexts context)
        {
            return Text;
        }

        void IDataGridViewEditingControl.PrepareEditingControlForEdit(bool selectAll)
        {
            // The grid has just shown the box: Mono's grid leaves it without the keyboard (a first click's End or
            // BackSpace went to the grid), where Windows' grid gives it the focus.
            if (Environment.OSVersion.Platform != PlatformID.Win32NT)
            {
                Focus();
            }
            if (selectAll)
            {
                SelectAll();
            }
            else
            {
                // Without select-all, the caret goes to the end of the text.
                SelectionStart = Text.Length;
            }
        }
    }
}
