/*
 * Shows and edits the two Ethernet port settings of a PU620 unit, which is identified by the
 * IPAddress and MACAddress in the control's Tag. RenderUI reads that address pair and fetches the
 * port list on a background thread through the injected event server client. It then posts the
 * ETH1 and ETH2 sections back to the root GUI's UI thread, where each section is handed to its
 * ETHAPageControl and docked into its group box. The OK button collects both sub-controls' Check
 * results and sends them, with the same address pair, on another background thread.
 */
using Mimevan.Tools.App.Local;
using NLog;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using System;
using System.ComponentModel;
using System.Net;
using System.Threading;
using TorvoLin;
using Mimevan.Tools.CSS.Local;
using System.Windows.Forms;

namespace ValriNia.P600.GUI
{
    [ToolboxItem(false)]
    [AppUI(Name= "PU620ETHAPageControl", Type =typeof(PU620ETHAPageControl))]
    public partial class PU620ETHAPageControl : UserControl, IAppUI, IAppUIRender, IAppUICloser
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Injected by the app framework and used for both the GetETHList and the UpdateETHList
        /// request.
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("GUIStack")]
        public TorvoLin.IGUIStack GUIStack;

        /// <summary>
        /// Both sub-controls are requested under the same resource name. ETH1 is filled from the
        /// list's ETH1 key and placed in eth1GB, and ETH2 is handled the same way with eth2GB.
        /// </summary>
        [AppResource("ETHAPageControl")]
        public ETHAPageControl ETH1PageControl;

        [AppResource("ETHAPageControl")]
        public ETHAPageControl ETH2PageControl;

        /// <summary>
        /// Re-entrancy flag for okBtn_Click. It is set and cleared within a single run of the
        /// handler, so it does not cover the background save request.
        /// </summary>
        private bool ShieldEvent = false;

        public void RenderUI()
        {
            // If Tag is not a JToken, or if IPAddress or MACAddress is empty, nothing is requested
            // and both group boxes stay empty.
            if((Tag is JToken jToken))
            {
                string IPAddressTxt = jToken.Value<string>("IPAddress");
                if (string.IsNullOrEmpty(IPAddressTxt)) return;

                string MACAddressTxt = jToken.Value<string>("MACAddress");
                if (string.IsNullOrEmpty(MACAddressTxt)) return;

                // Local copies let the load thread keep working if CloseUI nulls the fields in the
                // meantime.
                var serverClient = ServerClient;
                var guiStack = GUIStack;
                new Thread(() => {

                    log.Debug("调用远程任务模块获取网络端口列表");

                    JToken ethListJToken = null;

                    JToken getETHListParam = new JObject();
                    getETHListParam["IPAddress"] = IPAddressTxt;
                    getETHListParam["MACAddress"] = MACAddressTxt;

                    // The result is read as soon as Request() returns, so the code relies on
                    // Success having run by then. On error, ethListJToken stays null and no port
                    // section is shown.
                    serverClient.CreateRequest("/Remoter/PU620/GetETHList",
                    getETHListParam).Success((ethListObject) => {

                        log.Debug("远程任务模块成功获取网络端口列表");

                        ethListJToken= ethListObject as JToken;

                    }).Error((ex) => {
                        log.Error("远程任务模块未能成功获取网络端口列表");
                    }).Request();


                    // A missing ETH1 or ETH2 key skips only that port, and the other port is still
                    // rendered.
                    if (ethListJToken != null)
                    {
                        var eth1JToken = ethListJToken["ETH1"];
                        var eth2JToken = ethListJToken["ETH2"];
                        if (eth1JToken != null)
                        {
                            // Controls may only be changed on the UI thread, so each port's setup
                            // is posted separately through the root GUI.
                            guiStack.RootGUI.BeginInvoke(new MethodInvoker(() =>
                            {
                                // Layout is suspended while the child is configured and added,
                                // then resumed with an immediate layout pass.
                                eth1GB.SuspendLayout();
                                ETH1PageControl.Tag = eth1JToken;
                                ETH1PageControl.RenderUI();
                                ETH1PageControl.Dock = DockStyle.Fill;
                                ETH1PageControl.Margin = new Padding { All = 0 };
                                eth1GB.Controls.Add(ETH1PageControl);
                                eth1GB.ResumeLayout(true);
                            }));
                        }
                        if (eth2JToken != null)
                        {
                            guiStack.RootGUI.BeginInvoke(new MethodInvoker(() =>
                            {
                                eth2GB.SuspendLayout();
                                ETH2PageControl.Tag = eth2JToken;
                                ETH2PageControl.RenderUI();
                                ETH2PageControl.Dock = DockStyle.Fill;
                                ETH2PageControl.Margin = new Padding { All = 0 };
                                eth2GB.Controls.Add(ETH2PageControl);
                                eth2GB.ResumeLayout(true);
                            }));
                        }
                    }

                }).Start();
            }
        }

        /// <summary>
        /// Drops the injected references. The load thread keeps its own copies; a save thread still
        /// running afterwards will then meet a null ServerClient.
        /// </summary>
        public void CloseUI()
        {
            ServerClient= null;
            GUIStack = null;
        }

        public PU620ETHAPageControl()
        {
            InitializeComponent();
        }

        private void okBtn_Click(object sender, EventArgs e)
        {
            // A click that arrives while ShieldEvent is set is ignored.
            if (!ShieldEvent)
            {
                ShieldEvent = true;
                if ((Tag is JToken jToken))
                {
                    string IPAddressTxt = jToken.Value<string>("IPAddress");
                    if (!string.IsNullOrEmpty(IPAddressTxt))
                    {
                        string MACAddressTxt = jToken.Value<string>("MACAddress");
                        if (!string.IsNullOrEmpty(MACAddressTxt))
                        {
                            // ETH1 is checked first. A null result stops the save, and in that
                            // case ETH2 is never checked.
                            var eth1jToken =  ETH1PageControl.Check();
                            if (eth1jToken != null)
                            {
                                var eth2jToken = ETH2PageControl.Check();
                                if (eth2jToken != null)
                                {
                                    // The request body holds the same address pair used for
                                    // loading, plus the two checked port objects under ETH1 and
                                    // ETH2.
                                    var updateETHListParam = new JObject();
                                    updateETHListParam["IPAddress"] = IPAddressTxt;
                                    updateETHListParam["MACAddress"] = MACAddressTxt;
                                    updateETHListParam["ETH1"] = eth1jToken;
                                    updateETHListParam["ETH2"] = eth2jToken;

                                    new Thread(() => {

                                        log.Debug("调用远程任务模块修改网络端口列表");

                                        // Success and failure are only logged, and this handler
                                        // gives the user no feedback on the outcome.
                                        ServerClient.CreateRequest("/Remoter/PU620/UpdateETHList",
                                        updateETHListParam).Success((_) => {

                                            log.Debug("远程任务模块成功修改网络端口列表");

                                        }).Error((ex) => {
                                            log.Error(ex, "远程任务模块未能成功修改网络端口列表");
                                        }).Request();

                                    }).Start();
                                }
                            }
                        }
                    }
                }
                // Reached on every path through the guarded block, including the early exits, so
                // the button accepts clicks again right after the save thread is started.
                ShieldEvent = false;
            }

        }
    }
}
