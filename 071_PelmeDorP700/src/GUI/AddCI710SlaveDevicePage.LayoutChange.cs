/*
 * Holds the dialog's injected services and child controls, plus its render and close steps.
 * RenderUI hands the device JToken in Tag to the shared page control and docks that control into
 * topPanel. It gives the ETH and COM panels their lists and the redundancy flag, then pushes the
 * form onto GUIStack. CloseUI pops the form, drops its services and closes each child control.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.UI.Local;
using System;
using System.Windows.Forms;

namespace PelmeDor.P700.GUI
{
    [AppUI(Name = "AddCI710SlaveDevicePageForm", Type = typeof(AddCI710SlaveDevicePageForm))]
    public partial class AddCI710SlaveDevicePageForm : Form, IAppUI, IAppUIRender, IAppUICloser
    {
        [AppResource]
        public Mimevan.Tools.CSS.Local.IEventServerClient ServerClient;
        [AppResource("LanguageHelper")]
        public TorvoLin.ILanguageHelper LanguageHelper;
        [AppResource("GUIStack")]
        public TorvoLin.IGUIStack GUIStack;
        /// <summary>
        /// Exposes the designer-created Ethernet panel under the AppInjection attribute;
        /// COMConfigPanel does the same for the serial panel.
        /// </summary>
        [AppInjection]
        public CI710.ETHProtocolConfigPanel ETHConfigPanel
        {
            get { return ethProtocolConfigPanel; }
        }
        [AppInjection]
        public CI710.COMProtocolConfigPanel COMConfigPanel
        {
            get { return comProtocolConfigPanel; }
        }
        [AppResource("CI710SlaveDevicePageControl")]
        public CI710SlaveDevicePageControl PageControl;

        /// <summary>
        /// While true, saveBtn_Click ignores clicks. It is set during construction and rendering.
        /// </summary>
        private bool ShieldEvent;
        private CI710.ETHProtocolConfigPanel ethProtocolConfigPanel;
        private CI710.COMProtocolConfigPanel comProtocolConfigPanel;
        private Button saveBtn;
        private Button resetBtn;
        private Panel topPanel;
        private GroupBox ethGB;
        private GroupBox comGB;

        public void RenderUI()
        {
            this.ShieldEvent = true;

            Newtonsoft.Json.Linq.JToken deviceJToken = this.Tag as Newtonsoft.Json.Linq.JToken;
            if (deviceJToken != null)
            {
                string id = deviceJToken.Value<string>("Id");

                // PageControl reads this same token when its own RenderUI runs and fills its
                // fields from it.
                PageControl.Tag = deviceJToken;
                PageControl.Dock = DockStyle.Fill;
                this.topPanel.Controls.Add(PageControl);

                bool redundance = deviceJToken.Value<bool>("Redundance");

                this.ethProtocolConfigPanel.Redundancy = redundance;

                // A missing or non-array ETHList gives null here, and that null is what the panel
                // receives in Tag. COMList below works the same way.
                Newtonsoft.Json.Linq.JArray ethListJArray = deviceJToken["ETHList"] as Newtonsoft.Json.Linq.JArray;
                this.ethProtocolConfigPanel.Tag = ethListJArray;
                this.ethProtocolConfigPanel.RenderUI();

                Newtonsoft.Json.Linq.JArray comListJArray = deviceJToken["COMList"] as Newtonsoft.Json.Linq.JArray;
                this.comProtocolConfigPanel.Tag = comListJArray;
                this.comProtocolConfigPanel.RenderUI();
            }

            this.ShieldEvent = false;

            // This push is matched by the single Pop in CloseUI.
            this.GUIStack.Push(this);
        }

        public void CloseUI()
        {
            if (this.GUIStack != null)
            {
                this.GUIStack.Pop();
                // Nulling GUIStack makes a second CloseUI skip the Pop.
                this.GUIStack = null;
            }

            this.LanguageHelper = null;
            this.ServerClient = null;

            if (this.PageControl != null)
            {
                this.PageControl.CloseUI();
            }

            if (this.ethProtocolConfigPanel != null)
            {
                this.ethProtocolConfigPanel.CloseUI();
            }

            if (this.comProtocolConfigPanel != null)
            {
                this.comProtocolConfigPanel.CloseUI();
            }
        }
    }
}
