/*
 * Shows an injected page control filling the form and pairs it with a shared GUI stack: the
 * designer's Load handler calls RenderUI, which docks the control and pushes the form, and
 * FormClosing calls CloseUI, which closes the control and pops the stack.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.UI.Local;
using NLog;
using System;
using System.Windows.Forms;
using TorvoLin;

namespace PelmeDor.P500.GUI
{
    [AppUI(Name = "UpdateCustomCPUListPageForm", Type = typeof(UpdateCustomCPUListPageForm))]
    public partial class UpdateCustomCPUListPageForm : Form, IAppUI, IAppUIRender, IAppUICloser
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource("GUIStack")]
        public IGUIStack GUIStack;

        [AppResource("UpdateCustomCPUListPageControl")]
        public UpdateCustomCPUListPageControl PageControl;

        public void RenderUI()
        {
            PageControl.Dock = DockStyle.Fill;
            Controls.Add(PageControl);

            GUIStack.Push(this);
        }

        public void CloseUI()
        {
            PageControl.CloseUI();
            // Both references are cleared, so CloseUI expects exactly one prior RenderUI.
            PageControl = null;
            GUIStack.Pop();
            GUIStack = null;
        }
    }
}
