/*
 * Disposable stack of Windows Forms controls with a root control and a recorded GUI thread id.
 */
using System;
using System.Windows.Forms;

namespace TorvoLin
{
    /// <summary>
    /// GUI栈
    /// </summary>
    public interface IGUIStack : IDisposable
    {
        int GUIThreadId { get; set; }

        Control RootGUI { get; set; }

        void Push(Control param);

        Control Peek();

        void Pop();
    }
}
