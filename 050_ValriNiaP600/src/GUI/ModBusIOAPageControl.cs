/*
 * Hosts the MODBUS settings editor for one device inside a page. The device JSON in Tag supplies
 * an IP address, and RenderUI uses it to fetch that device's channel group data on a worker
 * thread. The result is handed back to the UI thread, stored, and split between two injected child
 * controls: protocol on the left, channel groups on the right. The OK button asks each child to
 * validate and return its edited part, rebuilds the full document around the IP address, and sends
 * it back on another worker thread. CloseUI clears the injected references.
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

namespace ValriNia.P600.GUI
{
    [ToolboxItem(false)]
    [AppUI(Name = "ModBusIOAPageControl", Type = typeof(ModBusIOAPageControl))]
    public partial class ModBusIOAPageControl : UserControl, IAppUI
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
        /// True only while RenderUI or the OK handler runs its synchronous part; the OK handler
        /// does nothing if it finds it set.
        /// </summary>
        private bool ShieldEvent = false;

        /// <summary>
        /// Channel group document returned by the server, read for its Version, Protocol and LOC
        /// keys; null until a fetch succeeds, and Check returns null while it is.
        /// </summary>
        private JToken __ModBusIOJToken;

        public void RenderUI()
        {
            ShieldEvent = true;
            do
            {
                // Data already loaded means a repeat RenderUI call neither fetches again nor
                // redraws the children.
                if (__ModBusIOJToken != null)
                {
                    break;
                }
                // Tag must be the device JSON; anything else, including null, skips the fetch and
                // leaves both panels empty.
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

                // The server call runs off the UI thread so a slow reply does not freeze the page;
                // RenderUI returns and resets ShieldEvent without waiting for it.
                Thread thread = new(() =>
                {
                    log.Debug("调用远程任务模块获取设备的通道分组列表");
                    // The null check below sees a result only if Success ran before Request
                    // returned; on error this stays null and nothing is rendered.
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
                    // Reading the field once means the null check and BeginInvoke use the same
                    // reference even if CloseUI clears the field meanwhile; after CloseUI the
                    // result is not posted.
                    TorvoLin.IGUIStack guiStack = GUIStack;
                    if (channelGroupJArray != null && guiStack != null)
                    {
                        // Controls may only be touched on the UI thread, so storing the data and
                        // rendering are marshalled through the root window together.
                        guiStack.RootGUI.BeginInvoke(new MethodInvoker(() =>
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
        public void CloseUI()
        {
            // With GUIStack cleared, a fetch that finishes after closing skips the render step.
            GUIStack = null;
            ServerClient = null;
        }

        public ModBusIOAPageControl()
        {
            InitializeComponent();
        }

        private void RenderModBusIO()
        {
            // Clearing first means a repeat render does not stack duplicate children, and
            // suspending layout lets the adds and resizes be laid out once at the end.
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
                // Width is the panel width less 6, a 3-pixel margin on each side to match the 3,3
                // location; a 400-pixel panel gives a 394-pixel child. The left and right anchors
                // keep it stretching as the splitter moves.
                ProtocolPageControl.Location = new System.Drawing.Point(3, 3);
                ProtocolPageControl.Size = new System.Drawing.Size(leftPanel.Width - 6, 500);
                ProtocolPageControl.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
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
                ChannelGroupListPageControl.Location = new System.Drawing.Point(3, 3);
                ChannelGroupListPageControl.Size = new System.Drawing.Size(rightPanel.Width - 6, 3200);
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
        /// <summary>
        /// The send result is only logged; nothing on screen changes afterwards, so the edited
        /// values stay as entered.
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
    }
}
