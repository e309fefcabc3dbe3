/*
 * Sends keystroke and mouse messages straight into a control's WndProc through reflection, so
 * tests can drive controls without real input or focus. Type sends one WM_CHAR per character, and
 * Click sends a left-button down and up at the centre of a grid cell.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace Program.Tests.Controls
{
    /// <summary>
    /// Feeds a control the window messages a person's keystrokes and clicks make.
    /// </summary>
    internal static class ControlInput
    {
        private const int WM_CHAR = 0x0102;
        private const int WM_LBUTTONDOWN = 0x0201;
        private const int WM_LBUTTONUP = 0x0202;

        /// <summary>
        /// WndProc is protected on Control. Invoking the reflected method still dispatches to the
        /// override of the control's actual type.
        /// </summary>
        private static readonly MethodInfo WndProc = typeof(Control).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance);

        public static void Type(Control control, string keys)
        {
            foreach (char key in keys)
            {
                // wParam carries the character code; lParam, which holds the repeat count and
                // flags, is left at zero.
                Send(control, WM_CHAR, (IntPtr)key, IntPtr.Zero);
            }
        }

        public static void Click(DataGridView grid, int columnIndex, int rowIndex)
        {
            Rectangle cell = grid.GetCellDisplayRectangle(columnIndex, rowIndex, false);
            // A mouse lParam packs y into the high word and x into the low word, in client
            // coordinates. A cell at X 10, Y 20 that is 100 by 22 gives x 60 and y 31, so the
            // value is (31 << 16) | 60.
            IntPtr point = (IntPtr)(((cell.Y + cell.Height / 2) << 16) | (cell.X + cell.Width / 2));
            // wParam 1 marks the left button as held during the down message; the up message sends
            // 0.
            Send(grid, WM_LBUTTONDOWN, (IntPtr)1, point);
            Send(grid, WM_LBUTTONUP, IntPtr.Zero, point);
        }

        private static void Send(Control control, int msg, IntPtr wParam, IntPtr lParam)
        {
            // Reading Handle creates the window handle if the control does not have one yet.
            WndProc.Invoke(control, new object[] { Message.Create(control.Handle, msg, wParam, lParam) });
        }
    }
}
