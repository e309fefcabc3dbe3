/*
 * Represents one PU620 device as a tree node whose record is kept in Tag as a JToken. It offers a
 * two-entry context menu, for blinking the device and for setting its Ethernet address, and opens
 * a details dialog on double-click. All handlers use the injected session, server client,
 * translator and GUI stack. A ShieldEvent flag shared by the handlers lets only one of them run at
 * a time.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;

using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;

using TorvoLin;

using Newtonsoft.Json.Linq;

namespace ValriNia.P600.GUI
{
    [AppUI(Name = "PU620DeviceNode", Type = typeof(PU620DeviceNode))]
    public class PU620DeviceNode : BaseTDN, ITDN, IAppUIRender
    {
        private static readonly NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();
        #region 业务对象

        [AppResource] public IAppSession AppSession;

        [AppResource] public IEventServerClient ServerClient;

        [AppResource("LanguageHelper")]
        public TorvoLin.ILanguageHelper LanguageHelper;

        [AppResource("GUIStack")]
        public TorvoLin.IGUIStack GUIStack;

        #endregion 

        #region 业务变量

        /// <summary>
        /// Stays true for the whole of a modal ShowDialog call, so clicks that arrive while a
        /// dialog is open are ignored.
        /// </summary>
        private bool ShieldEvent;
        #endregion 

        #region IUINode

        public void RenderUI()
        {
            if (!(this.Tag is JToken bean)) return;

            // The node is made on the scan's receive thread: its menu is made on the GUI thread, which measures and shows it.
            if (GUIStack.RootGUI.InvokeRequired) { GUIStack.RootGUI.Invoke(new MethodInvoker(RenderUI)); return; }

            ContextMenuStrip cms = new ContextMenuStrip();

            string strEthertMenu = LanguageHelper.Translate("${P600.GUI.Node.Blink}");
            ToolStripMenuItem miEthert = new ToolStripMenuItem();
            miEthert.Text = strEthertMenu;
            miEthert.Click += new EventHandler(BlinkButton_Click);

            string strETHSetMenu = LanguageHelper.Translate("${P600.GUI.Node.ETH}");
            ToolStripMenuItem miETHSet = new ToolStripMenuItem();
            miETHSet.Text = strETHSetMenu;
            miETHSet.Click += new EventHandler(ETHButton_Click);

            // This menu has only blink and Ethernet entries, with no ModBus entry. Setting the
            // property replaces any previous strip.
            cms.Items.AddRange(new ToolStripMenuItem[] { miEthert ,miETHSet});
            this.ContextMenuStrip = cms;
        }

        #endregion

        #region ITDN

        public override void OnDoubleClick()
        {
            if (ShieldEvent) return;
            ShieldEvent = true;

            if (this.Tag is JToken bean)
            {
                // The details form is fetched by name from the session and shown modally with the
                // top of the GUI stack as its owner. ShowDialog returns only once the form is
                // closed, and after that the flag is cleared.
                PU620DeviceDetailAPageForm frm = AppSession.GetAppBean("PU620DeviceDetailAPageForm").GetValue<PU620DeviceDetailAPageForm>();
                frm.Tag = bean;
                frm.ShowDialog(GUIStack.Peek());
            }

            ShieldEvent = false;
        }

        /// <summary>
        /// Clears only the session and the server client; the translator and GUI stack fields keep
        /// their values.
        /// </summary>
        public override void Dispose()
        {
            AppSession = null;
            ServerClient = null;
        }
        #endregion

        #region 事件

        private void ETHButton_Click(object sender, EventArgs e)
        {
            if (ShieldEvent) return;
            ShieldEvent = true;

            if (this.Tag is JToken bean)
            {
                TDCPIPAddressAForm frm = AppSession.GetAppBean("TDCPIPAddressAForm").GetValue<TDCPIPAddressAForm>();
                frm.Tag = bean;
                frm.ShowDialog(GUIStack.Peek());
            }

            ShieldEvent = false;
        }

        private void BlinkButton_Click(object sender, EventArgs e)
        {
            if (ShieldEvent) return;
            ShieldEvent = true;

            if (this.Tag is JToken bean)
            {
                #region  远程任务

                string networkCardID = bean.Value<string>("NetworkCardId");
                // Both ids must be non-empty for a blink; for example, NetworkCardId "" skips the
                // MAC lookup and no thread is started.
                string macStr = string.IsNullOrEmpty(networkCardID) ? null : bean.Value<string>("MACAddress");
                if (!string.IsNullOrEmpty(macStr))
                {
                    log.Debug("调用远程任务模块闪烁设备");

                    var param = new JObject();
                    param["NetworkCardId"] = networkCardID;
                    param["MACAddress"] = macStr;

                    // The server call is made on a new thread so the click returns at once.
                    // Success and failure are only logged, and by the time either arrives
                    // ShieldEvent has already been cleared.
                    Thread thread = new Thread(() => {
                        ServerClient.CreateRequest("/Remoter/TDCP/Blink", param)
                        .Success((_) => {
                            log.Debug("远程任务模块成功闪烁设备");
                        })
                        .Error((ex) => {
                            log.Error(ex, "远程任务模块未能成功闪烁设备");
                        }).Request();
                    });
                    thread.Start();
                }

                #endregion
            }

            ShieldEvent = false;
        }

        #endregion
    }
}
