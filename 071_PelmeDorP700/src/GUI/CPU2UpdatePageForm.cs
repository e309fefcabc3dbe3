/*
 * Hosts CPU2UpdatePageControl in a dialog that edits one controller device, held as a JToken in
 * Tag. Loading the form runs RenderUI, which hands that token to the control, fills contentPanel
 * with it and pushes the form onto GUIStack. Closing the form runs CloseUI, which closes the
 * control and pops the stack again. The save button sends the control's Check result to
 * "/Business/CPU/UpdateCPU" and closes; the other button closes without sending anything.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.ComponentModel;
using System.Windows.Forms;
using TorvoLin;


namespace PelmeDor.P700.GUI
{
    [ToolboxItem(false)]
    [AppUI(Name = "CPU2UpdatePageForm", Type = typeof(CPU2UpdatePageForm))]
    public partial class CPU2UpdatePageForm : Form, IAppUI, IAppUIRender, IAppUICloser
    {
        [AppResource]
        public IEventServerClient ServerClient;
        [AppResource("GUIStack")]
        public IGUIStack GUIStack;
        [AppResource("CPU2UpdatePageControl")]
        public CPU2UpdatePageControl PageControl;

        /// <summary>
        /// Set while RenderUI or saveBtn_Click runs; saveBtn_Click returns at once while it is set,
        /// so a second click during a save does nothing.
        /// </summary>
        bool ShieldEvent = false;

        #region renderUI
        public void RenderUI()
        {
            ShieldEvent = true;
            var deviceJToken = this.Tag as JToken;
            if (deviceJToken != null)
            {
                this.Tag = deviceJToken;

                PageControl.Tag = deviceJToken;
                PageControl.RenderUI();
                PageControl.Dock = DockStyle.Fill;
                contentPanel.Controls.Add(PageControl);
            }

            ShieldEvent = false;
            // Pushed whether or not Tag held a JToken; CloseUI pops it when the form closes.
            this.GUIStack.Push(this);
        }
        #endregion

        #region closeUI
        public void CloseUI()
        {
            if (PageControl != null)
            {
                PageControl.CloseUI();
                PageControl = null;
            }

            if (this.GUIStack != null)
            {
                this.GUIStack.Pop();
                this.GUIStack = null;
            }
            this.ServerClient = null;
        }
        #endregion

        public CPU2UpdatePageForm()
        {
            InitializeComponent();
        }

        private void CPU2UpdatePageForm_Load(object sender, EventArgs e)
        {
            // Tag must already hold the device JToken when the form loads, otherwise the content
            // panel stays empty.
            RenderUI();
        }

        private void CPU2UpdaetPageForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            CloseUI();
        }

        private void resetBtn_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void saveBtn_Click(object sender, EventArgs e)
        {
            if (ShieldEvent)
            {
                return;
            }
            ShieldEvent = true;

            var deviceJToken = this.Tag as JToken;
            if (deviceJToken == null)
            {
                ShieldEvent = false;
                return;
            }

            // Check's result is sent as the request body as it is, and the form then closes
            // whichever callback ran, since both only log.
            var updateJtoken = PageControl.Check();

            //调用业务模块修改控制器设备
            Log.Debug("调用业务模块修改控制器设备");
            ServerClient.CreateRequest("/Business/CPU/UpdateCPU", updateJtoken)
                .Success(_ =>
                {
                    Log.Debug("业务模块成功修改控制器设备");
                })
                .Error(ex =>
                {
                    Log.Error(ex, "业务模块未能成功修改控制器设备");
                })
                .Request();

            this.Close();

            ShieldEvent = false;
        }

        private static Logger Log = LogManager.GetCurrentClassLogger();
    }
}
