/*
 * Shows and toggles DHCP for the scan interface selected in the TSIComboBox, as a check box on a
 * tool strip. RenderUI and the interface combo box's selection handler do the same check: the box
 * is visible only when the scan type is "Network" and TVSIC returns a non-empty RSI for the
 * interface. The current DHCP status is then fetched on a worker thread through ServerClient and
 * applied on the UI thread through GUIStack.RootGUI.Invoke. A user toggle sends a Startup or
 * Shutdown request instead. The ShieldEvent flag is shared by both handlers and the Invoke
 * callbacks, so a programmatic state change does not trigger a request.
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
using ValriNia.Framework;

namespace ValriNia.Instance.GUI {
    [ToolboxItem(false)]
    [AppSingleton]
    [AppUI(Name = "DHCPCheckBox", Type = typeof(DHCPCheckBox))]
    public partial class DHCPCheckBox : ToolStripCheckBox, IAppUI, IAppInitializable {

        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IAppSession AppSession = null;

        [AppResource]
        public IEventServerClient ServerClient = null;

        [AppResource("LanguageHelper")]
        public TorvoLin.ILanguageHelper LanguageHelper = null;

        [AppResource("GUIStack")]
        public TorvoLin.IGUIStack GUIStack = null;

        /// <summary>
        /// Re-entrancy flag. While it is true, both event handlers return without doing anything.
        /// It is set for the length of each handler and around every programmatic Checked
        /// assignment.
        /// </summary>
        private bool ShieldEvent = false;

        /// <summary>
        /// The three tooltip texts are filled by Initialization and stay null until it runs.
        /// RenderUI and both handlers assign them to ToolTipText.
        /// </summary>
        private string NotAvailableText = null;

        private string EnableText = null;

        private string DisableText = null;

        public DHCPCheckBox() {
            InitializeComponent();
        }

        #region AppUIImpl

        public void Initialization() {
            // Each key is resolved once through LanguageHelper and cached, so later tooltip
            // changes need no translation call.
            NotAvailableText = LanguageHelper.Translate("${Instance.DHCP.DHPCNotAvailable}");
            EnableText = LanguageHelper.Translate("${Instance.DHCP.EnableDHCP}");
            DisableText = LanguageHelper.Translate("${Instance.DHCP.DisableDHCP}");
        }

        public void RenderUI() {

            TSIComboBox tsiCmb = AppSession.GetAppBean("TSIComboBox")
                .GetValue<TSIComboBox>();

            // The subscription is made before any early return below, so later interface changes
            // are tracked even when this first pass hides the box or gives up.
            tsiCmb.SelectedIndexChanged += TSIComboBox_SelectedIndexChanged;

            string scanIntfName = tsiCmb.SelectedValue as string;

            // With no interface selected, the method only logs and returns. Visibility and tooltip
            // keep whatever they had.
            if(string.IsNullOrEmpty(scanIntfName)) {
                log.Error("无法获取当前选中的扫描接口");
                return;
            }

            TSTComboBox tstCmb = AppSession.GetAppBean("TSTComboBox")
                .GetValue<TSTComboBox>();

            string scanType = tstCmb.SelectedValue as string;
            if(string.IsNullOrEmpty(scanType)) {
                log.Error("无法获取当前选中的扫描类型");
                return;
            }

            // Any scan type other than "Network" (for example a serial type) hides the box. No
            // status request is made.
            if(scanType != "Network") {
                Visible = false;
                ToolTipText = NotAvailableText;
                return;
            }

            // Describes the selected interface to TVSIC. An empty or null RSI from GetRSI means
            // DHCP cannot be handled there, so the box is hidden the same way as for a non-network
            // type.
            JToken tsi = new JObject();
            tsi["ScanType"] = "Network";
            tsi["ScanProtocol"] = "TUDP2019";
            tsi["ScanInterface"] = scanIntfName;

            ITVSIC TVSIC = AppSession.GetAppBean("TVSIC").GetValue<ITVSIC>();
            string rtsi = TVSIC.GetRSI(tsi);

            if(string.IsNullOrEmpty(rtsi)) {
                Visible = false;
                ToolTipText = NotAvailableText;
                return;
            }

            Visible = true;
            log.Debug("调用业务模块检查当前的网卡是否已开启DHCP");

            // The status request runs off the UI thread so the UI does not wait on it. All control
            // changes go back through Invoke on RootGUI.
            Thread thread = new Thread(delegate () {
                // If the Error callback runs instead of Success, check keeps this false default.
                // The box then shows unchecked with the enable tooltip.
                bool check = false;
                ServerClient.CreateRequest("/Business/DHCP/CheckStatus", rtsi)
                .Success((object statusObject) => {
                    log.Debug("业务模块成功检查当前的网卡是否已开启DHCP");
                    // The Success payload is cast straight to bool.
                    check = (bool)statusObject;
                }).Error((ex) => {
                    log.Error(ex, "业务模块未能成功检查当前的网卡是否已开启DHCP");
                }).Request();

                GUIStack.RootGUI.Invoke(new MethodInvoker(delegate () {
                    // This assignment raises CheckedChanged. ShieldEvent is set around it, so the
                    // handler does not send a Startup or Shutdown request for the state just read.
                    ShieldEvent = true;
                    Checked = check;
                    ShieldEvent = false;
                    // The tooltip names the action a click would take: when DHCP is on it offers
                    // disabling, otherwise enabling.
                    if(check) {
                        this.ToolTipText = DisableText;
                    } else {
                        this.ToolTipText = EnableText;
                    }
                }));
            });
            thread.Start();

        }

        /// <summary>
        /// Drops the injected references. Any handler or pending Invoke that runs afterwards would
        /// find them null.
        /// </summary>
        public void CloseUI() {
            AppSession = null;
            ServerClient = null;
            LanguageHelper = null;
            GUIStack = null;
        }

        #endregion

        #region GUIImpl

        /// <summary>
        /// The combo box event is routed through the same ShieldEvent flag as CheckedChanged. The
        /// flag is cleared right after starting the worker thread, so the thread's later Invoke
        /// sets it again around the Checked update.
        /// </summary>
        private void TSIComboBox_SelectedIndexChanged(object sender, EventArgs e) {
            // Same decision chain as RenderUI, but driven by the combo box that raised the event
            // (sender) rather than by a session lookup. Unlike RenderUI, it does not subscribe
            // again.
            if(!ShieldEvent) {
                ShieldEvent = true;

                TSIComboBox tsiCmb = sender as TSIComboBox;
                if(tsiCmb == null) {
                    log.Error("无法获取扫描接口下拉列表控件");
                } else {
                    string scanIntfName = tsiCmb.SelectedValue as string;

                    if(string.IsNullOrEmpty(scanIntfName)) {
                        log.Error("无法获取当前选中的扫描接口");
                    } else {
                        TSTComboBox tstCmb = AppSession.GetAppBean("TSTComboBox")
                        .GetValue<TSTComboBox>();

                        string scanType = tstCmb.SelectedValue as string;

                        if(string.IsNullOrEmpty(scanType)) {
                            log.Error("无法获取当前选中的扫描类型");
                        } else if(scanType != "Network") {
                            Visible = false;
                            ToolTipText = NotAvailableText;
                        } else {
                            JToken tsi = new JObject();
                            tsi["ScanType"] = "Network";
                            tsi["ScanProtocol"] = "TUDP2019";
                            tsi["ScanInterface"] = scanIntfName;

                            ITVSIC TVSIC = AppSession.GetAppBean("TVSIC").GetValue<ITVSIC>();
                            string rtsi = TVSIC.GetRSI(tsi);

                            if(string.IsNullOrEmpty(rtsi)) {
                                Visible = false;
                                ToolTipText = NotAvailableText;
                            } else {
                                Visible = true;
                                log.Debug("调用业务模块检查当前的网卡是否已开启DHCP");

                                Thread thread = new Thread(delegate () {
                                    bool check = false;
                                    ServerClient.CreateRequest("/Business/DHCP/CheckStatus", rtsi)
                                    .Success((object statusObject) => {
                                        log.Debug("业务模块成功检查当前的网卡是否已开启DHCP");
                                        check = (bool)statusObject;
                                    }).Error((ex) => {
                                        log.Error(ex, "业务模块未能成功检查当前的网卡是否已开启DHCP");
                                    }).Request();

                                    GUIStack.RootGUI.Invoke(new MethodInvoker(delegate () {
                                        ShieldEvent = true;
                                        Checked = check;
                                        ShieldEvent = false;
                                        if(check) {
                                            this.ToolTipText = DisableText;
                                        } else {
                                            this.ToolTipText = EnableText;
                                        }
                                    }));
                                });
                                thread.Start();
                            }
                        }
                    }
                }

                // Cleared as soon as the worker thread is started, not when it finishes.
                ShieldEvent = false;
            }
        }

        /// <summary>
        /// Handles a user toggle, or any Checked change made while ShieldEvent is false. It turns
        /// the new state into a Startup or Shutdown request for the selected interface.
        /// </summary>
        private void DHCPCheckBox_CheckedChanged(object sender, EventArgs e) {
            if(!ShieldEvent) {
                ShieldEvent = true;

                // The local copy shadows the property and captures the new state that decides
                // which request is sent.
                bool Checked = this.Checked;

                TSIComboBox tsiCmb = AppSession.GetAppBean("TSIComboBox")
                .GetValue<TSIComboBox>();

                string scanIntfName = tsiCmb.SelectedValue as string;

                if(string.IsNullOrEmpty(scanIntfName)) {
                    log.Error("无法获取当前选中的扫描接口");
                } else {
                    JToken tsi = new JObject();
                    tsi["ScanType"] = "Network";
                    tsi["ScanProtocol"] = "TUDP2019";
                    tsi["ScanInterface"] = scanIntfName;

                    ITVSIC TVSIC = AppSession.GetAppBean("TVSIC").GetValue<ITVSIC>();
                    string rtsi = TVSIC.GetRSI(tsi);
                    // With no RSI, nothing is sent and the box keeps the state the user just gave
                    // it.
                    if(string.IsNullOrEmpty(rtsi)) {
                        ShieldEvent = false;
                        return;
                    }
                    // The two requests take different arguments: Startup receives the interface
                    // name, while Shutdown receives the RSI string.
                    if(Checked) {

                        Thread thread = new Thread(delegate () {
                            log.Debug("调用异步任务模块开启DHCP");
                            ServerClient.CreateRequest("/Actuator/DHCP/Startup", scanIntfName)
                            .Success((object _) => {
                                log.Debug("异步任务模块成功开启DHCP");
                            }).Error((ex) => {
                                log.Error("异步任务模块未能成功开启DHCP");
                            }).Request();

                            // Invoke follows Request() whether Success or Error fired, so the
                            // tooltip flips to the opposite action even when the request failed.
                            GUIStack.RootGUI.Invoke(new MethodInvoker(delegate () {
                                this.ToolTipText = DisableText;
                            }));
                        });
                        thread.Start();

                    } else {

                        Thread thread = new Thread(delegate () {
                            log.Debug("调用异步任务模块关闭DHCP");
                            ServerClient.CreateRequest("/Actuator/DHCP/Shutdown",
                                rtsi // 准备关闭DHCP的网卡
                            )
                            .Success((object _) => {
                                log.Debug("异步任务模块成功关闭DHCP");
                            }).Error((ex) => {
                                log.Error("异步任务模块未能成功关闭DHCP");
                            }).Request();

                            GUIStack.RootGUI.Invoke(new MethodInvoker(delegate () {
                                this.ToolTipText = EnableText;
                            }));
                        });
                        thread.Start();

                    }
                }

                // Cleared right after the thread starts, so another toggle can start a new request
                // while an earlier one is still running.
                ShieldEvent = false;
            }
        }

        #endregion

    }
}
