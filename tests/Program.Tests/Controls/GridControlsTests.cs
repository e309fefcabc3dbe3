/*
 * Tests OneClickDataGridView with its IP address box column and radio button column on a form that
 * is really shown, feeding clicks and keys through ControlInput. The Windows Forms collection
 * disables parallelization, so its tests do not run in parallel with other test collections.
 */
using System.Windows.Forms;
using Xunit;

namespace Program.Tests.Controls
{
    [CollectionDefinition("Windows Forms", DisableParallelization = true)]
    public class WindowsFormsCollection
    {
    }

    /// <summary>
    /// The grid columns of the screens, in a one-click grid on a form.
    /// </summary>
    [Collection("Windows Forms")]
    public class GridControlsTests
    {
        /// <summary>
        /// The form has to be shown so that cells have display rectangles for ControlInput.Click.
        /// Turning off user-added rows means Rows holds only the rows the test adds.
        /// </summary>
        private static Form Show(DataGridView grid)
        {
            Form form = new Form();
            grid.Dock = DockStyle.Fill;
            grid.AllowUserToAddRows = false;
            form.Controls.Add(grid);
            form.Show();
            return form;
        }

        [Fact]
        public void OneClickGridEditsACellInItsBoxOnTheFirstClick()
        {
            OneClickDataGridView grid = new OneClickDataGridView();
            grid.Columns.Add(new DataGridViewIPAddressBoxColumn());
            grid.Rows.Add("10.0.0.1");
            grid.Rows.Add("10.0.0.2");
            // Disposing the returned form closes it, together with its grid, when the test ends.
            using (Show(grid))
            {
                // A single click on row 1's cell must be enough to enter edit mode, which is the
                // behaviour under test.
                ControlInput.Click(grid, 0, 1);

                Assert.True(grid.IsCurrentCellInEditMode);
                IPAddressBox box = Assert.IsType<IPAddressBox>(grid.EditingControl);
                Assert.Equal("10.0.0.2", box.Text);
                box.SelectAll();
                ControlInput.Type(box, "10.0.0.300");
                // EndEdit commits the box's text into the cell value that is asserted next.
                grid.EndEdit();
                Assert.Equal("10.0.0.30", grid.Rows[1].Cells[0].Value);
            }
        }

        [Fact]
        public void RadioButtonClickChecksOneRowOfTheColumn()
        {
            OneClickDataGridView grid = new OneClickDataGridView();
            grid.Columns.Add(new DataGridViewRadioButtonColumn());
            for (int i = 0; i < 3; i++)
            {
                DataGridViewRow row = new DataGridViewRow();
                // Only row 0 starts checked. Clicking row 2 must uncheck it, so the column keeps
                // at most one checked cell.
                row.Cells.Add(new DataGridViewRadioButtonCell { Checked = i == 0 });
                grid.Rows.Add(row);
            }
            using (Show(grid))
            {
                ControlInput.Click(grid, 0, 2);

                Assert.False(((DataGridViewRadioButtonCell)grid.Rows[0].Cells[0]).Checked);
                Assert.False(((DataGridViewRadioButtonCell)grid.Rows[1].Cells[0]).Checked);
                Assert.True(((DataGridViewRadioButtonCell)grid.Rows[2].Cells[0]).Checked);
            }
        }
    }
}
