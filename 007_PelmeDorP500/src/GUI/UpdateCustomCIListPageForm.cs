/*
 * Hosts an injected page control in a window and registers the window on a shared GUI stack while
 * open. Load docks the control to fill the form and pushes the form; closing tells the control to
 * close, pops the stack and drops both references, so each pop pairs with the earlier push.
 */
using Mimevan.Tools;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.UI.Local;
using NLog;
using System;
using System.Windows.Forms;
using TorvoLin;

namespace PelmeDor.P500.GUI
{
    [AppUI(Name = "UpdateCustomCIListPageForm", Type = typeof(UpdateCustomCIListPageForm))]
    public partial class UpdateCustomCIListPageForm : Form, IAppUI, IAppUIRender, IAppUICloser
    {
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();
        [AppResource("GUIStack")]
        public IGUIStack GUIStack;
        [AppResource("UpdateCustomCIListPageControl")]
        public UpdateCustomCIListPageControl PageControl;


        public UpdateCustomCIListPageForm()
        {

            InitializeComponent();
        }


        private void UpdateCustomCIListPageForm_Load(object sender, EventArgs e)
        {
            this.RenderUI();
        }

        private void UpdateCustomCIListPageForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            this.CloseUI();
        }

        public void RenderUI()
        {
            // PageControl and GUIStack must be set before Load, since neither is null-checked
            // here.
            this.PageControl.Dock = DockStyle.Fill;
            this.Controls.Add(this.PageControl);

            this.GUIStack.Push(this);
        }

        public void CloseUI()
        {
            this.PageControl.CloseUI();
            // CloseUI runs once per form: after these assignments, a repeat call would dereference
            // null.
            this.PageControl = null;
            this.GUIStack.Pop();
            this.GUIStack = null;
        }
    }
}
