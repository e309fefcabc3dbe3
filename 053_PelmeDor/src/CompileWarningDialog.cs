/*
 * Modal prompt that TRCompileAgent shows when a resource has no device compile observer. The
 * caller sets AppParent, calls RenderUI to show the parent's configuration and resource, calls
 * ShowDialog, then calls CloseUI. OK closes with Yes and any other close leaves Cancel. On
 * closing, a ticked checkbox turns off the parent's IsPromptCompileWarning, so later compiles skip
 * the prompt.
 */
using Mimevan.Tools;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.UI.Local;
using System;
using System.Windows.Forms;

namespace PelmeDor
{
    [AppUI(Name = "CompileWarningDialog"
          ,Type = typeof(CompileWarningDialog))]
    public partial class CompileWarningDialog : Form
                                              , IAppChildren<ITRCompileAgent>
                                              , IAppUI
                                              , IAppUIRender
                                              , IAppUICloser
    {
        private ITRCompileAgent __AppParent;

        public ITRCompileAgent AppParent
        {
            get
            {
                return __AppParent;
            }
            set
            {
                __AppParent = value;
            }
        }

        public void RenderUI()
        {
            if (__AppParent != null)
            {
                // With Configuration "C1" and Resource "R1" the label reads "[C1:R1]".
                resourceNameLB.Text = String.Format("[{0}:{1}]"
                                                   ,__AppParent.Configuration
                                                   ,__AppParent.Resource);
            }
        }

        public void CloseUI()
        {
            __AppParent = null;
        }

        public CompileWarningDialog()
        {
            InitializeComponent();
            // Starts as Cancel, so only okBtn_Click produces Yes.
            DialogResult = DialogResult.Cancel;
        }

        private void CompileWarningDialog_FormClosing(object sender
                                                     ,FormClosingEventArgs e)
        {
            // Runs on every close, Cancel included, and dereferences the parent, so AppParent must
            // still be set when the form closes.
            if(promptCB.Checked)
            {
                __AppParent.IsPromptCompileWarning = false;
            }
        }

        private void okBtn_Click(object sender
                                ,EventArgs e)
        {
            DialogResult = DialogResult.Yes;
            Close();
        }

        private void cancelBtn_Click(object sender
                                    ,EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }
    }
}
