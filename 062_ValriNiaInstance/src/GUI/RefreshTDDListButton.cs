/*
 * A toolbar image button that restarts a device scan for the scan type and interface currently
 * picked in the TSTComboBox and TSIComboBox beans. A click disables the button, registers an
 * "OnDeviceAdded" message whose listener re-enables it, and starts a timer as a fallback. It then
 * clears the TDDC and TDNC managers and any existing TDDLV for that type and interface. Finally it
 * posts "/Actuator/ScanDevice" from a background thread.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using TorvoLin;

namespace ValriNia.Instance.GUI
{
    /// <summary>
    /// Registered with the App framework as a singleton UI named "RefreshTDDListButton"; as an
    /// ITTSI it reports no parent and order number 0, and InstancePluginImpl hands it to the
    /// TTSIManager.
    /// </summary>
    [ToolboxItem(false)]
    [AppUI(Name = "RefreshTDDListButton", Type = typeof(RefreshTDDListButton))]
    [AppSingleton]
    public class RefreshTDDListButton : ToolStripButton, IAppUI, IAppUIRender, IAppUICloser, ITTSI
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IAppSession AppSession;

        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// The GUIStack's RootGUI is used only to marshal the listener's re-enable back onto its UI
        /// thread.
        /// </summary>
        [AppResource("GUIStack")]
        public TorvoLin.IGUIStack GUIStack;

        [AppResource("MessageManager")]
        public ITMessageManager MessageManager;

        /// <summary>
        /// Guards the click handler against re-entry while it runs; it is set at entry and cleared
        /// at the end, and no branch returns early, so it is always reset.
        /// </summary>
        private bool ShieldEvent;

        /// <summary>
        /// One-shot fallback: it is started on each click, and its first tick, 5000 ms later, stops
        /// it and re-enables the button.
        /// </summary>
        private System.Windows.Forms.Timer timer;

        private IContainer components = null;

        public string TParentName
        {
            get
            {
                return null;

            }
        }

        public string TName
        {
            get
            {
                return "RefreshTDDListButton";

            }
        }

        public int TOrderNumber
        {
            get
            {
                return 0;

            }
        }

        /// <summary>
        /// Drops the injected references; the click and tick handlers dereference them without
        /// checks, so neither may run after this.
        /// </summary>
        public void CloseUI()
        {
            this.AppSession = null;
            this.ServerClient = null;
            this.GUIStack = null;
            this.MessageManager = null;
        }

        public void RenderUI()
        {

        }

        public RefreshTDDListButton()
        {
            this.InitializeComponent();
        }

        private void RefreshTDDListButton_Click(object sender, EventArgs e)
        {
            if (this.ShieldEvent == false)
            {
                this.ShieldEvent = true;
                this.Enabled = false;

                // A new message object is registered on every click with DisposeOnEmited set, and
                // the tick later removes it by the same name.
                ITMessage iTMessage = new TMessageImpl();
                iTMessage.Name = "OnDeviceAdded";
                iTMessage.DisposeOnEmited = true;
                this.MessageManager.RegisterMessage(iTMessage);

                ITMessageListener iTMessageListener = new TBaseMessageListener();
                // The trigger may run off the UI thread, so the Enabled change is posted to
                // RootGUI with BeginInvoke rather than set directly.
                iTMessageListener.Trigger = (message) =>
                {
                    this.GUIStack.RootGUI.BeginInvoke(new MethodInvoker(() =>
                    {
                        this.Enabled = true;
                    }));
                };
                this.MessageManager.AddListener("OnDeviceAdded", iTMessageListener);

                // The timer starts before the selection checks, so if either combo box has no
                // value the button still comes back 5 seconds later instead of staying disabled.
                this.timer.Start();

                //扫描接口
                TSIComboBox _interfacescbb = this.AppSession.GetAppBean("TSIComboBox").GetValue<TSIComboBox>();
                string _interface = _interfacescbb.SelectedValue as string;
                if (string.IsNullOrEmpty(_interface))
                {
                    RefreshTDDListButton.log.Error("无法获取当前选中的扫描接口");
                }
                else
                {
                    //扫描类型
                    TSTComboBox _scantypecbb = this.AppSession.GetAppBean("TSTComboBox").GetValue<TSTComboBox>();
                    string _scantype = _scantypecbb.SelectedValue as string;
                    if (string.IsNullOrEmpty(_scantype))
                    {
                        RefreshTDDListButton.log.Error("无法获取当前选中的扫描类型");
                    }
                    else
                    {
                        //清空设备列表的下拉菜单状态
                        JToken _tddmacparams = new JObject();
                        _tddmacparams["ScanType"] = _scantype;
                        _tddmacparams["ScanInterface"] = _interface;
                        ITDDCManager _tddcmanager = this.AppSession.GetAppBean("TDDCManager").GetValue<ITDDCManager>();
                        _tddcmanager.Clear(_tddmacparams);

                        JToken _tddnameparams = new JObject();
                        _tddnameparams["ScanType"] = _scantype;
                        _tddnameparams["ScanInterface"] = _interface;
                        ITDNCManager _tdncmanager = this.AppSession.GetAppBean("TDNCManager").GetValue<ITDNCManager>();
                        _tdncmanager.Clear(_tddnameparams);

                        //清空设备列表
                        JToken _tddlvparams = new JObject();
                        _tddlvparams["ScanType"] = _scantype;
                        _tddlvparams["ScanInterface"] = _interface;
                        // CreateIfNotExist false asks only for an existing view, so a null result
                        // below means there is nothing to clear.
                        _tddlvparams["CreateIfNotExist"] = false;
                        ITDDLVManager _tddlvmanager = this.AppSession.GetAppBean("TDDLVManager").GetValue<ITDDLVManager>();
                        ITDDLV _tddlv = _tddlvmanager.GetTDDLV(_tddlvparams);
                        if (_tddlv != null)
                        {
                            JToken _scandeviceparams = new JObject();
                            _scandeviceparams["ScanType"] = _scantype;
                            _scandeviceparams["ScanInterface"] = _interface;
                            _tddlv.Clear(_scandeviceparams);
                        }

                        //调用异步任务模块刷新设备列表
                        RefreshTDDListButton.log.Debug("调用异步任务模块获取设备列表");
                        JToken _getDeviceListParam = new JObject();
                        _getDeviceListParam["ScanType"] = _scantype;
                        _getDeviceListParam["ScanInterface"] = _interface;
                        _getDeviceListParam["ShowUI"] = false;
                        // The ScanDevice request runs on a new thread so the handler returns at
                        // once; its Success and Error callbacks only log, and re-enabling is left
                        // to the message listener or the timer.
                        new Thread(new ThreadStart(() =>
                        {
                            this.ServerClient.CreateRequest("/Actuator/ScanDevice", _getDeviceListParam)
                                .Success((obj) =>
                                {
                                    RefreshTDDListButton.log.Debug("异步任务模块成功获取设备列表");
                                })
                                .Error((ex) =>
                                {
                                    RefreshTDDListButton.log.Error(ex, "异步任务模块未能成功获取设备列表");
                                })
                                .Request();
                        })).Start();
                    }
                }

                this.ShieldEvent = false;
            }
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            // Stopping first limits this to a single tick per Start; the message is removed and
            // the button enabled whether or not the listener already fired.
            this.timer.Stop();
            this.MessageManager.RemoveMessage("OnDeviceAdded");
            this.Enabled = true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The timer is created with components as its container, so Dispose(bool) disposes it
        /// along with that container.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(RefreshTDDListButton));
            this.timer = new System.Windows.Forms.Timer(this.components);
            this.timer.Interval = 5000;
            this.timer.Tick += new EventHandler(this.timer_Tick);
            this.DisplayStyle = ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this, "$this");
            this.Click += new EventHandler(this.RefreshTDDListButton_Click);
        }
    }
}
