/*
 * Loads and saves the ETH1 and ETH2 port settings of a PU730 unit, using the IPAddress and
 * MACAddress pair held in the control's Tag. RenderUI queries the PU730 port list on a worker
 * thread and marshals each returned port section to the UI thread, where that section goes into
 * its own ETHAPageControl inside a group box. okBtn_Click validates both sub-controls through
 * Check and, if both return data, sends an update request on a worker thread. Injected references
 * are copied before each thread starts, so CloseUI clearing them does not affect requests already
 * running.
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
    [AppUI(Name= "PU730ETHAPageControl", Type =typeof(PU730ETHAPageControl))]
    public partial class PU730ETHAPageControl : UserControl, IAppUI, IAppUIRender, IAppUICloser
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Framework-injected client for the PU730 GetETHList and UpdateETHList requests.
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("GUIStack")]
        public TorvoLin.IGUIStack GUIStack;

        /// <summary>
        /// Both port editors are resolved by the same resource name. The first one receives the
        /// ETH1 data and the second the ETH2 data.
        /// </summary>
        [AppResource("ETHAPageControl")]
        public ETHAPageControl ETH1PageControl;

        [AppResource("ETHAPageControl")]
        public ETHAPageControl ETH2PageControl;

        /// <summary>
        /// Guards okBtn_Click against re-entry. It is cleared before the save request finishes.
        /// </summary>
        private bool ShieldEvent = false;

        public void RenderUI()
        {
            // The Tag must be a JToken with non-empty IPAddress and MACAddress values. Otherwise
            // the method returns without loading anything.
            if((Tag is JToken jToken))
            {
                string IPAddressTxt = jToken.Value<string>("IPAddress");
                if (string.IsNullOrEmpty(IPAddressTxt)) return;

                string MACAddressTxt = jToken.Value<string>("MACAddress");
                if (string.IsNullOrEmpty(MACAddressTxt)) return;

                // Captured before the thread starts so that a later CloseUI cannot null them under
                // the worker.
                var serverClient = ServerClient;
                var guiStack = GUIStack;

                new Thread(() => {

                        log.Debug("调用远程任务模块获取网络端口列表");

                        JToken ethListJToken = null;

                        JToken getETHListParam = new JObject();
                        getETHListParam["IPAddress"] = IPAddressTxt;
                        getETHListParam["MACAddress"] = MACAddressTxt;

                        // ethListJToken is examined immediately after Request(), which assumes the
                        // Success callback has already assigned it. A failed request leaves it
                        // null, so neither port is shown.
                        serverClient.CreateRequest(
                        "/Remoter/PU730/GetETHList",
                        getETHListParam).Success((ethListObject) => {

                            log.Debug("远程任务模块成功获取网络端口列表");

                            ethListJToken= ethListObject as JToken;

                        }).Error((ex) => {
                            log.Error("远程任务模块未能成功获取网络端口列表");
                        }).Request();


                        // Each port key is handled independently. For example, a list with only
                        // ETH2 fills eth2GB and leaves eth1GB empty.
                        if(ethListJToken != null)
                        {
                            var eth1JToken = ethListJToken["ETH1"];
                            var eth2JToken = ethListJToken["ETH2"];
                            if (eth1JToken!=null)
                            {
                                // Posted to the root GUI's thread because the group boxes and
                                // sub-controls are UI objects.
                                guiStack.RootGUI.BeginInvoke(new MethodInvoker(()=> {
                                    // Suspending layout avoids intermediate relayouts while the
                                    // child is docked and added. ResumeLayout(true) then lays
                                    // everything out once.
                                    eth1GB.SuspendLayout();
                                    ETH1PageControl.Tag = eth1JToken;
                                    ETH1PageControl.RenderUI();
                                    ETH1PageControl.Dock = DockStyle.Fill;
                                    ETH1PageControl.Margin = new Padding { All = 0 };
                                    eth1GB.Controls.Add(ETH1PageControl);
                                    eth1GB.ResumeLayout(true);
                                }));
                            }
                            if (eth2JToken!=null)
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
        /// Clears the injected references. Threads still running keep the copies they took before
        /// they started.
        /// </summary>
        public void CloseUI()
        {
            ServerClient= null;
            GUIStack = null;
        }


        public PU730ETHAPageControl()
        {
            InitializeComponent();
        }

        private void okBtn_Click(object sender, EventArgs e)
        {
            if (!ShieldEvent)
            {
                ShieldEvent = true;

                // Any missing address value or null Check result ends the handler silently, with
                // no request sent.
                if ((Tag is JToken jToken))
                {
                    string IPAddressTxt = jToken.Value<string>("IPAddress");
                    if (!string.IsNullOrEmpty(IPAddressTxt))
                    {
                        string MACAddressTxt = jToken.Value<string>("MACAddress");
                        if (!string.IsNullOrEmpty(MACAddressTxt))
                        {
                            // ETH2 is validated only after ETH1 returns non-null data.
                            var eth1jToken =  ETH1PageControl.Check();
                            if (eth1jToken != null)
                            {
                                var eth2jToken = ETH2PageControl.Check();
                                if (eth2jToken != null)
                                {
                                    // The update carries the address pair again so the remote side
                                    // can identify the unit, with both port objects alongside it.
                                    var updateETHListParam = new JObject();
                                    updateETHListParam["IPAddress"] = IPAddressTxt;
                                    updateETHListParam["MACAddress"] = MACAddressTxt;
                                    updateETHListParam["ETH1"] = eth1jToken;
                                    updateETHListParam["ETH2"] = eth2jToken;

                                    // Copied here so that the save thread does not read the field
                                    // after CloseUI may have cleared it.
                                    var serverClient = ServerClient;
                                    new Thread(() => {


                                        log.Debug("调用远程任务模块修改网络端口列表");

                                        serverClient.CreateRequest(
                                        "/Remoter/PU730/UpdateETHList",
                                        updateETHListParam).Success((_) => {

                                            log.Debug("远程任务模块成功修改网络端口列表");

                                        }).Error((ex) => {
                                            // A failure is logged together with its exception, and
                                            // the user is not notified.
                                            log.Error(ex, "远程任务模块未能成功修改网络端口列表");
                                        }).Request();


                                    }).Start();
                                }
                            }
                        }
                    }
                }

                // The flag is reset as soon as the worker is started, so the guard covers only the
                // synchronous part of the click.
                ShieldEvent = false;
            }
        }
    }
}
