/*
 * A standalone window for the same per-device MODBUS editor. Loading pushes the window onto the
 * injected GUI stack, and showing it fetches the device's channel group data on a worker thread.
 * The result is posted back to the UI thread to fill two injected child controls: protocol on the
 * left, channel groups on the right. If the fetch yields nothing, the window closes itself. OK
 * validates both children, wraps their parts with the IP address and sends them back on another
 * worker thread, while closing the window pops the stack through CloseUI.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using TorvoLin;

namespace ValriNia.P600.GUI
{
    [AppUI(Name = "ModBusIOAPageForm", Type = typeof(ModBusIOAPageForm))]
    public partial class ModBusIOAPageForm : Form, IAppUI
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("GUIStack")]
        public TorvoLin.IGUIStack GUIStack;

        [AppResource("ModBusProtocolAPageControl")]
        public ModBusProtocolAPageControl ProtocolPageControl;

        [AppResource("ChannelGroupListAPageControl")]
        public ChannelGroupListAPageControl ChannelGroupListPageControl;

        /// <summary>
        /// True only while the Shown or OK handler runs its synchronous part; each handler does
        /// nothing if it finds it set.
        /// </summary>
        private bool ShieldEvent = false;

        /// <summary>
        /// Channel group document from the server, read for its Version, Protocol and LOC keys;
        /// null until a fetch succeeds, and Check returns null while it is.
        /// </summary>
        private JToken __ModBusIOJToken;

        /// <summary>
        /// Called from Load, so GUIStack must already be injected before the window loads.
        /// </summary>
        public void RenderUI()
        {
            // 压入界面栈
            GUIStack.Push(this);
        }
        /// <summary>
        /// Nulling GUIStack after the pop makes a second CloseUI call skip it, so one window pops
        /// the stack at most once.
        /// </summary>
        public void CloseUI()
        {
            // 弹出界面栈
            if (GUIStack != null)
            {
                GUIStack.Pop();
                GUIStack = null;
            }
            ServerClient = null;
        }

        public ModBusIOAPageForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Posts the action to the UI thread, doing nothing if the window is already gone.
        /// </summary>
        private void PostToUI(MethodInvoker action)
        {
            try
            {
                // The form can be closed while the worker waits on the server, and posting then
                // would fail, so it is skipped. The window can still be disposed between this
                // check and BeginInvoke, which is why those two exceptions are caught and dropped.
                if (!IsDisposed && IsHandleCreated)
                {
                    BeginInvoke(action);
                }
            }
            catch (ObjectDisposedException)
            {
            }
            catch (InvalidOperationException)
            {
            }
        }

        /// <summary>
        /// Runs on the UI thread after a fetch. Clearing first means a repeat render leaves no
        /// duplicate children, and suspending layout lets the adds and resizes be laid out once at
        /// the end.
        /// </summary>
        private void RenderModBusIO()
        {
            leftPanel.SuspendLayout();
            rightPanel.SuspendLayout();
            leftPanel.Controls.Clear();
            rightPanel.Controls.Clear();
            do
            {
                if (__ModBusIOJToken == null)
                {
                    break;
                }
                JToken modBusMODBUSJToken = __ModBusIOJToken["Protocol"];
                if (modBusMODBUSJToken == null)
                {
                    log.Error("无法获取MODBUS通信协议");
                    break;
                }
                // Width is the panel width less 6, a 3-pixel margin on each side; a 400-pixel
                // panel gives a 394-pixel child. The left and right anchors keep it stretching as
                // the splitter moves.
                ProtocolPageControl.Location = new Point(3, 3);
                ProtocolPageControl.Size = new Size(leftPanel.Width - 6, 500);
                ProtocolPageControl.Anchor= AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                leftPanel.Controls.Add(ProtocolPageControl);

                ProtocolPageControl.Tag = modBusMODBUSJToken;
                ProtocolPageControl.RenderUI();

                // A missing Protocol has already stopped rendering with both panels empty; a
                // missing LOC leaves only the protocol editor shown.
                JToken modBusLOCJToken = __ModBusIOJToken["LOC"];
                if (modBusLOCJToken == null)
                {
                    log.Error("无法获取通道控制器");
                    break;
                }
                ChannelGroupListPageControl.Location = new Point(3, 3);
                ChannelGroupListPageControl.Size = new Size(rightPanel.Width - 6, 3200);
                ChannelGroupListPageControl.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                rightPanel.Controls.Add(ChannelGroupListPageControl);

                ChannelGroupListPageControl.Tag = modBusLOCJToken;
                ChannelGroupListPageControl.RenderUI();
            } while (false);
            leftPanel.ResumeLayout(true);
            rightPanel.ResumeLayout(true);
        }
        /// <summary>
        /// Returns null unless data is loaded, Tag carries a non-empty IPAddress and both children
        /// return their part; otherwise returns an object with IPAddress and ModBusIO, the latter
        /// holding Version copied from the fetched data plus the children's Protocol and LOC.
        /// </summary>
        private JToken Check()
        {
            JToken modBusIOJToken = null;
            do
            {
                if (__ModBusIOJToken == null)
                {
                    break;
                }
                if (Tag is not JToken deviceJToken)
                {
                    break;
                }
                string ipAddress = deviceJToken.Value<string>("IPAddress");
                if (string.IsNullOrEmpty(ipAddress))
                {
                    log.Error("无法获取设备的IP地址");
                    break;
                }

                string version = __ModBusIOJToken.Value<string>("Version");
                // Protocol is validated first, so if it fails the channel group control's Check is
                // never called.
                JToken modBusProtocolJToken = ProtocolPageControl.Check();
                if (modBusProtocolJToken == null)
                {
                    break;
                }
                JToken channelGroupJToken = ChannelGroupListPageControl.Check();
                if (channelGroupJToken == null)
                {
                    break;
                }
                JToken modbusJToken = new JObject
                {
                    ["Version"] = version,
                    ["Protocol"] = modBusProtocolJToken,
                    ["LOC"] = channelGroupJToken
                };

                modBusIOJToken = new JObject
                {
                    ["IPAddress"] = ipAddress,
                    ["ModBusIO"] = modbusJToken
                };

            } while (false);
            return modBusIOJToken;
        }

        private void ModBusIOAPageForm_Load(object sender, EventArgs e)
        {
            RenderUI();
        }

        /// <summary>
        /// Runs for Cancel, for the Close posted after a failed fetch and for the user closing the
        /// window, so the stack is popped in this one place.
        /// </summary>
        private void ModBusIOAPageForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            /* 调用关闭用户界面 */
            CloseUI();
        }

        private void ModBusIOAPageForm_Shown(object sender, EventArgs e)
        {
            if (ShieldEvent == false)
            {
                ShieldEvent = true;
                do
                {
                    // Data already present skips the fetch and keeps what is shown.
                    if (__ModBusIOJToken != null)
                    {
                        break;
                    }
                    // Without a device JSON in Tag or a non-empty IP address, the window stays
                    // open with empty panels.
                    if (Tag is not JToken deviceJToken)
                    {
                        break;
                    }
                    string ipAddress = deviceJToken.Value<string>("IPAddress");
                    if (string.IsNullOrEmpty(ipAddress))
                    {
                        log.Error("无法获取设备的IP地址");
                        break;
                    }

                    // The server call runs on a worker so the window stays responsive; the handler
                    // returns and clears ShieldEvent without waiting for it.
                    Thread thread = new (() =>
                    {
                        log.Debug("调用远程任务模块获取设备的通道分组列表");
                        JToken channelGroupJArray = null;
                        ServerClient.CreateRequest("/Remoter/GetChannelGroupList", ipAddress)
                        .Success((channelGroupListObject) =>
                        {
                            log.Debug("远程任务模块成功获取设备的通道分组列表");
                            channelGroupJArray = channelGroupListObject as JToken;
                        })
                        .Error((ex) =>
                        {
                            log.Error(ex, "远程任务模块未能成功获取设备的通道分组列表");
                        })
                        .Request();
                        // Null means Success did not run before Request returned, as when the
                        // server reports an error; the window then closes itself instead of
                        // showing empty editors.
                        if (channelGroupJArray == null)
                        {
                            PostToUI(new MethodInvoker(() =>
                            {
                                Close();
                            }));
                        }
                        else
                        {
                            // Storing the data and rendering happen together on the UI thread, so
                            // the stored document and the shown editors are updated at the same
                            // point.
                            PostToUI(new MethodInvoker(() =>
                            {
                                __ModBusIOJToken = channelGroupJArray;
                                RenderModBusIO();
                            }));

                        }
                    });
                    thread.Start();
                } while (false);
                ShieldEvent = false;
            }
        }

        /// <summary>
        /// Check must succeed before anything is sent; the send result is only logged and the
        /// window stays open with the edited values.
        /// </summary>
        private void okBtn_Click(object sender, EventArgs e)
        {
            if (ShieldEvent == false)
            {
                ShieldEvent = true;
                do
                {
                    JToken updateModBusParam = Check();
                    if (updateModBusParam == null)
                    {
                        break;
                    }
                    Thread thread = new(() =>
                    {
                        log.Debug("调用远程任务模块修改通道分组列表");
                        ServerClient.CreateRequest("/Remoter/UpdateChannelGroupList", updateModBusParam)
                        .Success((_) =>
                        {
                            log.Debug("远程任务模块成功修改通道分组列表");
                        })
                        .Error((ex) =>
                        {
                            log.Error(ex, "远程任务模块未能成功修改通道分组列表");
                        })
                        .Request();
                    });
                    thread.Start();
                } while (false);
                ShieldEvent = false;
            }
        }

        /// <summary>
        /// Close raises FormClosing, which runs CloseUI.
        /// </summary>
        private void cancelBtn_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
