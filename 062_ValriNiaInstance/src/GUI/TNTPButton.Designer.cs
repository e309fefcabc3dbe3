namespace ValriNia.Instance.GUI
{
    [global::System.ComponentModel.ToolboxItem(false)]
    public partial class TNTPButton : System.Windows.Forms.ToolStripButton, Mimevan.Tools.UI.Local.IAppUI, Mimevan.Tools.UI.Local.IAppUIRender, Mimevan.Tools.UI.Local.IAppUICloser, ValriNia.ITTSI
    {
        [Mimevan.Tools.App.Local.AppResource]
        public Mimevan.Tools.App.Local.IAppSession AppSession;

        [Mimevan.Tools.App.Local.AppResource]
        public Mimevan.Tools.CSS.Local.IEventServerClient ServerClient;

        private bool ShieldEvent = false;

        private System.Windows.Forms.Timer timer;

        private System.ComponentModel.IContainer components = null;

        public TNTPButton()
        {
            this.InitializeComponent();
        }

        private void TNTPButton_Click(object sender, System.EventArgs e)
        {
            if (ShieldEvent)
            {
                return;
            }

            ShieldEvent = true;

            this.Enabled = false;

            timer.Start();

            var tst = AppSession.GetAppBean("TSTComboBox").GetValue<ValriNia.Instance.GUI.TSTComboBox>();
            var scanType = tst.SelectedValue as string;

            if (string.IsNullOrEmpty(scanType))
            {
                log.Error("无法获取当前选中的扫描类型");
                goto Result;
            }

            var tsi = AppSession.GetAppBean("TSIComboBox").GetValue<ValriNia.Instance.GUI.TSIComboBox>();
            var scanInterface = tsi.SelectedValue as string;

            if (string.IsNullOrEmpty(scanInterface))
            {
                log.Error("无法获取当前选中的扫描接口");
                goto Result;
            }

            var getDDLVParam = new Newtonsoft.Json.Linq.JObject();
            getDDLVParam["ScanType"] = scanType;
            getDDLVParam["ScanInterface"] = scanInterface;
            getDDLVParam["CreateIfNotExist"] = false;

            // 获取设备数据列表视图
            var tddlvManager = AppSession.GetAppBean("TDDLVManager").GetValue<ValriNia.ITDDLVManager>();
            var tddlv = tddlvManager.GetTDDLV(getDDLVParam);

            // 如果设备列表视图不存在则返回
            if (tddlv == null)
            {
                goto Result;
            }

            // 获取设备列表
            Newtonsoft.Json.Linq.JArray deviceList = tddlv.GetTDDList(getDDLVParam);

            Newtonsoft.Json.Linq.JToken ntpParam = new Newtonsoft.Json.Linq.JObject();
            ntpParam["ScanType"] = scanType;
            ntpParam["ScanInterface"] = scanInterface;

            if (deviceList != null && deviceList.Count > 0)
            {
                ntpParam["DeviceList"] = deviceList;
            }

            log.Debug("调用异步任务模块同步时间");

            new System.Threading.Thread(() =>
            {
                ServerClient
                    .CreateRequest("/Actuator/SynchronizationTime", ntpParam)
                    .Success(
                        (_) =>
                        {
                            log.Debug("异步任务模块成功同步时间");
                        }
                    )
                    .Error(
                        (ex) =>
                        {
                            log.Error(ex, "异步任务模块未能成功同步时间");
                        }
                    )
                    .Request();
            })
            .Start();

        Result:
            ShieldEvent = false;
        }

        private void timer_Tick(object sender, System.EventArgs e)
        {
            timer.Stop();

            this.Enabled = true;
        }
        
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ValriNia.Instance.GUI.TNTPButton));
            this.timer = new System.Windows.Forms.Timer(this.components);
            // 
            // timer
            // 
            this.timer.Interval = 5000;
            this.timer.Tick += new System.EventHandler(this.timer_Tick);
            // 
            // TNTPButton
            // 
            this.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this, "$this");
            this.Click += new System.EventHandler(this.TNTPButton_Click);
        }

        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();
    }
}
