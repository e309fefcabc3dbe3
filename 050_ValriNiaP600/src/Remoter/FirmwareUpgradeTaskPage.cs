/*
 * Shows a firmware upgrade task as a header plus one row per device, and ties cancelling and
 * closing to the running task. RenderUI builds rows from the JSON items in Tag and keeps them in
 * Rows for CloseUI to drain. The cancel button and FormClosing both confirm through OnCancel
 * before calling Cancel on Task. OnSucceed clears Task, so a later close asks nothing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using TorvoLin.Common.TATK;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace ValriNia.P600.Remoter
{
    [ToolboxItem(false)]
    public partial class FBUHeader : UserControl
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        public FBUHeader()
        {
            InitializeComponent();
        }
    }

    public partial class FBUTaskPage : Form, IAppUIRender, ITTReporter, ITTCancelReporter, ITTSucceedReporter
    {
        /// <summary>
        /// Set while cancelBtn_Click runs, so a nested click during the confirmation box is
        /// ignored.
        /// </summary>
        private bool ShieldEvent = false;

        private object __Task;
        public object Task
        {
            get => __Task;
            set => __Task = value;
        }
        /// <summary>
        /// The getter reads the button directly, but the setter posts the change through
        /// BeginInvoke on the root GUI, so a read right after a write can still return the old
        /// value.
        /// </summary>
        public bool CanCancel
        {
            get => this.cancelBtn.Enabled;
            set => TATKConfiguration.GUIStack.RootGUI.BeginInvoke(new MethodInvoker(() =>
            {
                this.cancelBtn.Enabled = value;
            }));
        }

        /// <summary>
        /// Filled by RenderUI in table order and emptied by CloseUI, which calls CloseUI on each
        /// row.
        /// </summary>
        public Queue<FBURow> Rows;

        public void RenderUI()
        {
            // Tag must be a non-empty JArray; otherwise the method returns and the current table
            // and Rows stay as they were.
            JArray items = this.Tag as JArray;
            if (items == null)
            {
                return;
            }

            if (items.Count < 1)
            {
                return;
            }

            this.Rows = new Queue<FBURow>();

            this.contentPanel.SuspendLayout();
            this.contentTLP.SuspendLayout();
            this.contentTLP.Controls.Clear();

            int itemCount = items.Count;
            // One extra row holds the header; with 3 items that gives 4 rows of 30 pixels and a
            // 120 pixel panel.
            int rowCount = itemCount + 1;
            int height = rowCount * 30;
            this.contentPanel.Height = height;
            this.contentTLP.RowCount = rowCount;
            this.contentTLP.RowStyles.Clear();
            for (int i = 0; i < rowCount; i++)
            {
                this.contentTLP.RowStyles.Insert(i, new RowStyle(SizeType.Absolute, 30));
            }

            FBUHeader header = new FBUHeader();
            header.Dock = DockStyle.Fill;
            header.Margin = new Padding(0);
            this.contentTLP.Controls.Add(header, 0, 0);

            int row = 1;
            foreach (JToken item in items)
            {
                FBURow dr = new FBURow();
                dr.Dock = DockStyle.Fill;
                dr.Margin = new Padding(0);
                dr.Tag = item;
                // Each row receives its item in Tag before its own RenderUI, then goes into rows
                // 1, 2 and so on below the header.
                dr.RenderUI();

                this.Rows.Enqueue(dr);

                this.contentTLP.Controls.Add(dr, 0, row);

                row += 1;
            }

            this.contentTLP.ResumeLayout(false);
            this.contentPanel.ResumeLayout(false);
        }

        public void CloseUI()
        {
            if (this.Rows != null && this.Rows.Count > 0)
            {
                while (this.Rows.Count > 0)
                {
                    FBURow row = this.Rows.Dequeue();
                    row.CloseUI();
                }
            }
        }

        /// <summary>
        /// Returns true only when the user picks Yes; it does not cancel anything itself.
        /// </summary>
        public bool OnCancel(object param)
        {
            bool result = true;

            string title = TATKConfiguration.LanguageHelper.Translate("${P600.MessageType.Question}");
            string text = TATKConfiguration.LanguageHelper.Translate("${P600.FBU.Cancel}");
            var q = MessageBox.Show(
                        this,
                        text,
                        title,
                        MessageBoxButtons.YesNo,
                        MessageBoxIcon.Question);
            if (q == DialogResult.Yes)
            {
                result = true;
            }
            else
            {
                result = false;
            }

            return result;
        }

        public bool OnSucceed(object param)
        {
            string title = TATKConfiguration.LanguageHelper.Translate("${P600.MessageType.Info}");
            string text = TATKConfiguration.LanguageHelper.Translate("${P600.FBU.Completed}");
            MessageBox.Show(this, text, title, MessageBoxButtons.OK, MessageBoxIcon.Information);

            // Clearing the task makes FormClosing take its first branch, so the form closes
            // without a question.
            this.__Task = null;

            return false;// 取消关闭
        }
        
        public FBUTaskPage()
        {
            InitializeComponent();
        }

        private void cancelBtn_Click(object sender, EventArgs e)
        {
            if (!this.ShieldEvent)
            {
                this.ShieldEvent = true;

                // On Yes, the task is cancelled if it is an ITTInstance; the form stays open and
                // Task is kept.
                if (this.OnCancel(this.__Task))
                {
                    ITTInstance tt = this.__Task as ITTInstance;
                    if (tt != null)
                    {
                        tt.Cancel();
                    }
                }

                this.ShieldEvent = false;
            }
        }

        private void FBUTaskPage_FormClosing(object sender, FormClosingEventArgs e)
        {
            // With no task, the rows are released and the form closes. If a task exists but
            // cancelling is disabled, closing is refused. Otherwise the user is asked, and only on
            // Yes is the task cancelled and the rows released.
            if (this.__Task == null)
            {
                this.CloseUI();
            }
            else if (!this.cancelBtn.Enabled)
            {
                e.Cancel = true;
            }
            else
            {
                if (this.OnCancel(this.__Task))
                {
                    ITTInstance inst = this.__Task as ITTInstance;
                    if (inst != null)
                    {
                        inst.Cancel();
                    }

                    this.CloseUI();
                }
                else
                {
                    e.Cancel = true;
                }
            }
        }
    }
}
