/*
 * Represents one CI610 device as a tree node whose JSON record is held in Tag. RenderUI gives the
 * node a context menu, and double-click or the menu entries open dialogs for that record or send a
 * blink request. The session, server client, translator and GUI stack are injected as resources.
 * Tag must hold a JToken before RenderUI or any handler does anything. One ShieldEvent flag is
 * shared by double-click and every menu handler, so only one of them runs at a time, and a modal
 * dialog keeps the flag set until it closes.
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
    [AppUI(Name = "CI610DeviceNode", Type = typeof(CI610DeviceNode))]
    public class CI610DeviceNode : BaseTDN, ITDN, IAppUIRender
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
        /// Set while a handler runs. ShowDialog blocks until the dialog closes, so a second
        /// double-click or menu click in that time returns at once instead of opening another
        /// dialog.
        /// </summary>
        private bool ShieldEvent;
        #endregion 

        #region IUINode

        public void RenderUI()
        {
            // Without a JToken record there is nothing for the menu entries to act on, so the node
            // gets no menu.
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

            string strModBusSetMenu = LanguageHelper.Translate("${P600.GUI.Node.ModBus.IO}");
            ToolStripMenuItem miModBusSet = new ToolStripMenuItem();
            miModBusSet.Text = strModBusSetMenu;
            miModBusSet.Click += new EventHandler(ModBusButton_Click);

            // The entries appear in this order: blink, Ethernet settings, ModBus IO. Assigning the
            // strip replaces any earlier one, so a repeat call still leaves a single menu on the
            // node.
            cms.Items.AddRange(new ToolStripMenuItem[] { miEthert, miETHSet,miModBusSet });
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
                // The form is fetched by name from the session's bean store, gets the record
                // through Tag, and is shown modally with the top of the GUI stack as its owner.
                CI610DeviceDetailAPageForm frm = AppSession.GetAppBean("CI610DeviceDetailAPageForm").GetValue<CI610DeviceDetailAPageForm>();
                frm.Tag = bean;
                frm.ShowDialog(GUIStack.Peek());
            }

            ShieldEvent = false;
        }

        /// <summary>
        /// Only drops the references to the injected resources; the menu and Tag are left as they
        /// are.
        /// </summary>
        public override void Dispose()
        {
            AppSession = null;
            ServerClient = null;

            GUIStack = null;
            LanguageHelper = null;
        }


        #endregion

        #region 事件
        private void ModBusButton_Click(object sender, EventArgs e)
        {
            if (ShieldEvent) return;
            ShieldEvent = true;

            if (this.Tag is JToken bean)
            {
                ModBusIOAPageForm frm = AppSession.GetAppBean("ModBusIOAPageForm").GetValue<ModBusIOAPageForm>();
                frm.Tag = bean;
                frm.ShowDialog(GUIStack.Peek());
            }

            ShieldEvent = false;
        }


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
                // The MAC is read only when a network card id is present. An empty NetworkCardId
                // gives macStr null, and a missing MACAddress key also yields null, so in both
                // cases no request is sent.
                string macStr = string.IsNullOrEmpty(networkCardID) ? null : bean.Value<string>("MACAddress");
                if (!string.IsNullOrEmpty(macStr))
                {
                    log.Debug("调用远程任务模块闪烁设备");

                    var param = new JObject();
                    param["NetworkCardId"] = networkCardID;
                    param["MACAddress"] = macStr;

                    // The request runs on its own thread, so the GUI thread is not held while the
                    // server answers, and its result is only logged. The handler clears
                    // ShieldEvent right after Start, so the flag does not cover the request
                    // itself.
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
