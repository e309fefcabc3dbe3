/*
 * Hosts the address-editing control in a dialog and sends its validated values to a remote update
 * task. On load, the form gives its Tag to the control, docks the control into the content panel
 * and pushes itself on GUIStack; the control uses that stack as the owner of its message boxes. OK
 * runs Check, and if the result is not null it sends the request on a worker thread and then ends
 * the dialog. Closing by any route runs CloseUI, which pops GUIStack and releases the control.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;
using TorvoLin;
using TorvoLin.P600.DCP;

namespace ValriNia.P600.GUI
{
    [ToolboxItem(false)]
    [AppUI(Name = "TDCPIPAddressAForm", Type = typeof(TDCPIPAddressAForm))]
    public partial class TDCPIPAddressAForm : Form, IAppUI, IAppUIRender, IAppUICloser
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;
        [AppResource("GUIStack")]
        public TorvoLin.IGUIStack GUIStack;
        [AppResource("TDCPIPAddressAControl")]
        public TDCPIPAddressAControl PageControl;

        /// <summary>
        /// Re-entrancy guard, set while RenderUI builds the page and while OK runs Check. It is
        /// cleared right after the worker thread starts, not when the request finishes.
        /// </summary>
        private bool ShieldEvent;

        public TDCPIPAddressAForm()
        {
            InitializeComponent();
        }

        private void TDCPIPAddressAForm_Load(object sender, EventArgs e)
        {
            RenderUI();
        }

        private void TDCPIPAddressAForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            CloseUI();
        }

        private void okBtn_Click(object sender, EventArgs e)
        {
            if (!ShieldEvent)
            {
                ShieldEvent = true;
                JToken updateIPAddressParam = PageControl.Check();
                if (updateIPAddressParam != null)
                {
                    // Runs off the UI thread. The dialog is ended once Request returns, whether
                    // the success or the error callback was taken.
                    new Thread(new ThreadStart(() =>
                    {
                        log.Debug("调用远程任务模块修改设备的IP地址");
                        ServerClient.CreateRequest("/Remoter/TDCP/UpdateIPAddress", updateIPAddressParam)
                            .Success((T) =>
                            {
                                log.Debug("远程任务模块成功修改设备的IP地址");
                            }).Error((ex) =>
                            {
                                log.Error(ex, "远程任务模块未能成功修改设备的IP地址");
                            })
                            .Request();
                        // Close must be marshalled back to the UI thread because this lambda runs
                        // on the worker thread.
                        // The dialog is modal: ending it by its result (what Close does to a modal form) also
                        // works under Mono while the request's task page, shown over it, is still open.
                        Invoke(new MethodInvoker(() =>
                        {
                            DialogResult = DialogResult.Cancel;
                        }));
                    })).Start();
                }
                ShieldEvent = false;
            }
        }

        private void cancelBtn_Click(object sender, EventArgs e)
        {
            // Close raises FormClosing, which runs CloseUI.
            Close();
        }

        public void RenderUI()
        {
            ShieldEvent = true;
            if (Tag is JToken tag)
            {
                PageControl.Tag = tag;
                PageControl.RenderUI();
                PageControl.Dock = DockStyle.Fill;
                PageControl.Margin = new Padding() { All = 0 };
                conentPanel.Controls.Add(PageControl);
            }
            ShieldEvent = false;

            // The push happens even when Tag is not a JToken, which keeps it paired with the Pop
            // in CloseUI.
            GUIStack.Push(this);
        }

        public void CloseUI()
        {
            // Both references are cleared after first use, so these null checks make a second call
            // do nothing.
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
    }
}
