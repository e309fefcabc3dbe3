/*
 * Gives a PU730 device node, whose Tag holds the device JToken, a double-click detail dialog and a
 * context menu with blink and network-settings items. RenderUI builds the menu on the GUI thread.
 * Double-click and the network item fetch a form from AppSession by name and show it modally with
 * the node's Tag. The blink item sends the card id and MAC address to the TDCP blink route on a
 * worker thread. All three handlers share one ShieldEvent flag.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Windows.Forms;
using TorvoLin;

namespace ValriNia.P600.GUI
{
    [AppUI(Name = "PU730DeviceNode", Type = typeof(PU730DeviceNode))]
    public class PU730DeviceNode : BaseTDN, ITDN, IAppUIRender
    {
        #region AppResource
        /// <summary>
        /// Looked up by bean name to get the detail and address forms.
        /// </summary>
        [AppResource]
        public IAppSession AppSession;
        [AppResource]
        public IEventServerClient ServerClient;
        [AppResource("LanguageHelper")]
        public TorvoLin.ILanguageHelper LanguageHelper;
        [AppResource("GUIStack")]
        public TorvoLin.IGUIStack GUIStack;
        #endregion

        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Shared by OnDoubleClick and both menu handlers, so while one holds a modal dialog open,
        /// the others return at once.
        /// </summary>
        private bool ShieldEvent = false;

        public void RenderUI()
        {
            // Without a JToken Tag no menu is built, and any earlier ContextMenuStrip stays.
            JToken jToken = Tag as JToken;
            if (jToken == null)
            {
                return;
            }
            // The node is made on the scan's receive thread: its menu is made on the GUI thread, which measures and shows it.
            if (GUIStack.RootGUI.InvokeRequired) { GUIStack.RootGUI.Invoke(new MethodInvoker(RenderUI)); return; }
            // Only reached on the GUI thread: the Invoke above blocks the caller until this same
            // method has run here.
            var context = new ContextMenuStrip();
            string blinkTXT = LanguageHelper.Translate("${P600.GUI.Node.Blink}");
            ToolStripMenuItem BlinkItem = new ToolStripMenuItem
            {
                Text = blinkTXT
            };
            BlinkItem.Click += BlinkButton_Click;
            string ethTXT = LanguageHelper.Translate("${P600.GUI.Node.ETH}");
            ToolStripMenuItem EthernetItem = new ToolStripMenuItem
            {
                Text = ethTXT
            };
            EthernetItem.Click += ETHButton_Click;
            context.Items.AddRange(new ToolStripItem[] { BlinkItem,EthernetItem });
            // Each call replaces the node's menu with a new one.
            ContextMenuStrip = context;
        }

        public override void OnDoubleClick()
        {
            if (!ShieldEvent)
            {
                ShieldEvent = true;
                JToken jToken = Tag as JToken;
                if (jToken == null)
                {
                    ShieldEvent = false;
                    return;
                }
                // ShowDialog blocks until the form closes, so ShieldEvent stays set the whole
                // time.
                PU730DeviceDetailAPageForm deviceForm = AppSession.GetAppBean("PU730DeviceDetailAPageForm").GetValue<PU730DeviceDetailAPageForm>();
                deviceForm.Tag = jToken;
                deviceForm.ShowDialog(GUIStack.Peek());

                ShieldEvent = false;
            }
        }

        public override void Dispose()
        {
            AppSession = null;
            ServerClient = null;
        }

        #region 菜单事件
        //触发更改网络配置模态框
        private void ETHButton_Click(object sender, EventArgs e)
        {
            if (!ShieldEvent)
            {
                ShieldEvent = true;
                JToken jToken = Tag as JToken;
                if (jToken == null)
                {
                    ShieldEvent = false;
                    return;
                }
                // The whole Tag is passed on unchecked, unlike the field checks in the blink
                // handler.
                TDCPIPAddressAForm addressForm = AppSession.GetAppBean("TDCPIPAddressAForm").GetValue<TDCPIPAddressAForm>();
                // 注意注意！PU730型号的PU板1和PU2板触发的是TDCP模态框
                addressForm.Tag = jToken;
                addressForm.ShowDialog(GUIStack.Peek());
                ShieldEvent = false;
            }

        }

        // 触发闪烁设备操作
        private void BlinkButton_Click(object sender, EventArgs e)
        {
            if (!ShieldEvent)
            {
                ShieldEvent = true;
                JToken jToken = Tag as JToken;
                if (jToken == null)
                {
                    ShieldEvent = false;
                    return;
                }
                // NetworkCardId and MACAddress must both be non-empty strings, or nothing is sent.
                string networkCardId = jToken.Value<string>("NetworkCardId");
                if (string.IsNullOrEmpty(networkCardId))
                {
                    ShieldEvent = false;
                    return;
                }
                string macAddress = jToken.Value<string>("MACAddress");
                if (string.IsNullOrEmpty(macAddress))
                {
                    ShieldEvent = false;
                    return;
                }
                log.Debug("调用远程任务模块闪烁设备");
                // For NetworkCardId "n1" and MACAddress "m1", the body is
                // {"NetworkCardId":"n1","MACAddress":"m1"}.
                JToken blinkParam = new JObject();
                blinkParam["NetworkCardId"] = networkCardId;
                blinkParam["MACAddress"] = macAddress;
                // No control is disabled here, and the thread reads the ServerClient field when it
                // runs rather than a copy.
                new System.Threading.Thread(() =>
                {
                    ServerClient.CreateRequest("/Remoter/TDCP/Blink", blinkParam)
                    .Success((_) =>
                    {
                        log.Debug("远程任务模块成功闪烁设备");
                    })
                    .Error(ex =>
                    {
                        log.Error(ex, "远程任务模块未能成功闪烁设备");
                    })
                    .Request();
                }).Start();
                // Cleared as soon as the thread starts, so another blink can be sent before this
                // one completes.
                ShieldEvent = false;
            }
        }
        #endregion
    }
}
