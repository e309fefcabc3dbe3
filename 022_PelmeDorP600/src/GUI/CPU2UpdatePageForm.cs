/*
 * Edits a controller device held as a JSON row in Tag. On load, RenderUI hands the row to the
 * injected page control, docks it in contentPanel and pushes the form onto the GUI stack. Save
 * asks the page control to check its input, sends the result to the business module's
 * device-update route and closes the form, and the reset button just closes it. Any close runs
 * CloseUI, which releases the page control, pops the stack and drops the injected references.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using TorvoLin;

namespace PelmeDor.P600.GUI
{
    [ToolboxItem(false)]
    [AppUI(Name = "CPU2UpdatePageForm", Type = typeof(CPU2UpdatePageForm))]
    public partial class CPU2UpdatePageForm : Form, IAppUI, IAppUIRender, IAppUICloser
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("GUIStack")]
        public IGUIStack GUIStack;

        [AppResource("CPU2UpdatePageControl")]
        public CPU2UpdatePageControl PageControl;


        /// <summary>
        /// Set while rendering or saving, so a Save click arriving during that work returns early.
        /// </summary>
        private bool ShieldEvent;
        public CPU2UpdatePageForm()
        {
            InitializeComponent();
        }

        private void CPU2UpdatePageForm_Load(object sender, EventArgs e)
        {
            RenderUI();
        }


        private void CPU2UpdaetPageForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            CloseUI();
        }

        private void resetBtn_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void saveBtn_Click(object sender, EventArgs e)
        {
            if (ShieldEvent)
            {
                return;
            }

            ShieldEvent = true;
            // Only a form holding a JSON row saves. With any other Tag, the click does nothing and
            // the form stays open.
            if (Tag is JToken)
            {
                JToken checkedData = PageControl.Check();
                log.Debug("调用业务模块修改控制器设备");
                ServerClient.CreateRequest("/Business/CPU/UpdateDevice", checkedData)
                .Success(_ => { log.Debug("业务模块成功修改控制器设备"); })
                .Error(ex => { log.Error(ex, "业务模块未能成功修改控制器设备"); })
                .Request();
                Close();
            }
            ShieldEvent = false;
        }
        #region Implementation of IAppUIRender

        public void RenderUI()
        {
            ShieldEvent = true;
            if (Tag is JToken rowData)
            {
                Tag = rowData;
                PageControl.Tag = rowData;
                PageControl.RenderUI();

                PageControl.Dock = DockStyle.Fill;
                contentPanel.Controls.Add(PageControl);
            }
            ShieldEvent = false;
            // The push happens even when Tag held no row, which keeps it paired with the pop in
            // CloseUI.
            GUIStack.Push(this);
        }

        #endregion

        #region Implementation of IAppUICloser

        public void CloseUI()
        {
            // CloseUI nulls each reference after using it, so a repeated call skips the page
            // control and pops the stack at most once.
            if (PageControl != null)
            {
                PageControl.CloseUI();
                PageControl = null;
            }

            if (GUIStack != null)
            {
                GUIStack.Pop();
                GUIStack = null;
            }

            ServerClient = null;
        }

        #endregion

    }

}
