/*
 * Declares a disposable window that shows a given WinForms Control.
 */
using System;
using System.Windows.Forms;

namespace ValriNia
{
    public interface ITMainWindow : IDisposable
    {
        void ShowControl(Control param);
    }
}
