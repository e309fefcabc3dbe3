namespace ValriNia.Instance.GUI
{
    [global::System.ComponentModel.ToolboxItem(false)]
    public partial class TSIComboBox : System.Windows.Forms.ToolStripComboBox, Mimevan.Tools.UI.Local.IAppUI, Mimevan.Tools.UI.Local.IAppUIRender, Mimevan.Tools.UI.Local.IAppUICloser, ValriNia.ITTSI
    {
        [Mimevan.Tools.App.Local.AppResource]
        public Mimevan.Tools.App.Local.IAppSession AppSession;

        [Mimevan.Tools.App.Local.AppResource]
        public Mimevan.Tools.CSS.Local.IEventServerClient ServerClient;

        [Mimevan.Tools.App.Local.AppResource("GUITask")]
        public TorvoLin.IGUITask GUITask;

        private bool ShieldEvent = false;

        private System.ComponentModel.IContainer components = null;

        public TSIComboBox()
        {
            this.InitializeComponent();
            // Under Mono the hosted ComboBox gets its parent, and so a BindingContext, only when the
            // tool strip lays out; RenderUI binds its DataSource before that.
            this.ComboBox.BindingContext = new System.Windows.Forms.BindingContext();
        }

        [System.Obsolete]
        private void TSIComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (ShieldEvent)
            {
                return;
            }

            ShieldEvent = true;

            var scanInterface = ComboBox.SelectedValue as string;

            if (string.IsNullOrEmpty(scanInterface))
            {
                log.Error("无法获取当前选中的扫描接口");
                goto Result;
            }

            var tst = AppSession.GetAppBean("TSTComboBox").GetValue<ValriNia.Instance.GUI.TSTComboBox>();
            var scanType = tst.SelectedValue as string;

            if (string.IsNullOrEmpty(scanType))
            {
                log.Error("无法获取当前选中的扫描类型");
                goto Result;
            }

            var getDDLVParam = new Newtonsoft.Json.Linq.JObject();
            getDDLVParam["ScanType"] = scanType;
            getDDLVParam["ScanInterface"] = scanInterface;
            getDDLVParam["CreateIfNotExist"] = false;

            // 获取设备数据列表视图
            var tddlvManager = AppSession.GetAppBean("TDDLVManager").GetValue<ValriNia.ITDDLVManager>();
            var tddlv = tddlvManager.GetTDDLV(getDDLVParam);

            if (tddlv == null)
            {
                getDDLVParam = new Newtonsoft.Json.Linq.JObject();
                getDDLVParam["ScanType"] = scanType;
                getDDLVParam["ScanInterface"] = scanInterface;
                getDDLVParam["CreateIfNotExist"] = true;

                // 获取设备数据列表视图，如果不存在，则创建一个新的
                tddlv = tddlvManager.GetTDDLV(getDDLVParam);

                var tddlvControl = tddlv as System.Windows.Forms.Control;

                if (tddlvControl == null)
                {
                    var tddlvType = tddlv.GetType();
                    var tddlvTypeName = tddlvType.FullName;

                    var sb = new System.Text.StringBuilder("无法将设备数据列表视图转换为控件: ");
                    sb.Append("ITDDLV: ");
                    sb.Append(tddlvTypeName);

                    log.Error(sb.ToString());

                    goto Result;
                }

                // 显示一个设备数据列表
                var tMainWindow = AppSession.GetAppBean("TMainWindow").GetValue<ValriNia.ITMainWindow>();
                tMainWindow.ShowControl(tddlvControl);

                log.Debug("调用异步任务模块获取设备列表");

                // 异步获取设备列表
                {
                    var getDeviceListParam = new Newtonsoft.Json.Linq.JObject();
                    getDeviceListParam["ScanType"] = scanType;
                    getDeviceListParam["ScanInterface"] = scanInterface;
                    getDeviceListParam["ShowUI"] = false;

                    new System.Threading.Thread(() =>
                    {
                        ServerClient
                            .CreateRequest("/Actuator/ScanDevice", getDeviceListParam)
                            .Success(
                                (_) =>
                                {
                                    log.Debug("异步任务模块成功获取设备列表");
                                }
                            )
                            .Error(
                                (ex) =>
                                {
                                    log.Error(ex, "异步任务模块未能成功获取设备列表");
                                }
                            )
                            .Request();
                    })
                    .Start();
                }

                goto Result;
            }

            // 应用设备数据列表视图扩展过滤器
            var tddfManager = AppSession.GetAppBean("TDDFManager").GetValue<ValriNia.ITDDFManager>();
            var tddfFilter = tddfManager.Filter;
            tddlv.ApplyFilter(tddfFilter);

            // 显示一个设备数据列表
            {
                var tddlvControl = tddlv as System.Windows.Forms.Control;

                if (tddlvControl == null)
                {
                    var tddlvType = tddlv.GetType();
                    var tddlvTypeName = tddlvType.FullName;

                    var sb = new System.Text.StringBuilder("无法将设备数据列表视图转换为控件: ");
                    sb.Append("ITDDLV: ");
                    sb.Append(tddlvTypeName);

                    log.Error(sb.ToString());

                    goto Result;
                }

                // 显示一个设备数据列表
                var tMainWindow = AppSession.GetAppBean("TMainWindow").GetValue<ValriNia.ITMainWindow>();
                tMainWindow.ShowControl(tddlvControl);
            }

        Result:
            ShieldEvent = false;
        }

        public object SelectedValue
        {
            get
            {
                return ComboBox.SelectedValue;
            }

            set
            {
                ComboBox.SelectedValue = value;
            }
        }

        private void TSIComboBox_DropDown(object sender, System.EventArgs e)
        {
            if (ShieldEvent)
            {
                return;
            }

            ShieldEvent = true;

            var tst = AppSession.GetAppBean("TSTComboBox").GetValue<ValriNia.Instance.GUI.TSTComboBox>();
            var scanType = tst.SelectedValue as string;

            if (string.IsNullOrEmpty(scanType))
            {
                log.Error("无法获取当前选中的扫描类型");
                goto Done;
            }

            ComboBox.SuspendLayout();

            // 获取扫描接口列表
            var tsiFactoryManager = AppSession.GetAppBean("TSIFactoryManager").GetValue<ValriNia.ITSIFactoryManager>();
            var getTSIsParam = new Newtonsoft.Json.Linq.JObject();
            getTSIsParam["ScanType"] = scanType;
            var tsiJList = tsiFactoryManager.GetTSIList(getTSIsParam);

            if (tsiJList == null || tsiJList.Count < 1)
            {
                log.Error("无法获取扫描接口列表");
                goto Result;
            }

            // 更新扫描端口mac地址对应关系
            var tstcviewProcessor = AppSession.GetAppBean("TSTC").GetValue<ValriNia.ITSTC>();
            tstcviewProcessor.UpdateTST(scanType, tsiJList);

            System.String lastSelectedScanInterface = null;

            var dataTable = new System.Data.DataTable();
            dataTable.Columns.Add("Name");
            dataTable.Columns.Add("Value");

            foreach (Newtonsoft.Json.Linq.JToken tsiJObject in tsiJList)
            {
                var name = tsiJObject.Value<string>("Name");
                var value = tsiJObject.Value<string>("Value");

                var dataRow = dataTable.NewRow();
                dataRow["Name"] = name;
                dataRow["Value"] = value;

                dataTable.Rows.Add(dataRow);

                if (value == __LastSelectedScanInterface)
                {
                    lastSelectedScanInterface = value;
                }
            }

            ComboBox.DisplayMember = "Name";
            ComboBox.ValueMember = "Value";
            ComboBox.DataSource = dataTable;

            if (string.IsNullOrEmpty(lastSelectedScanInterface))
            {
                ComboBox.SelectedIndex = 0;
            }
            else
            {
                ComboBox.SelectedValue = lastSelectedScanInterface;
            }
        Result:
            ComboBox.ResumeLayout(true);

        Done:
            ShieldEvent = false;
        }

        private System.String __LastSelectedScanInterface = null;

        private void TSIComboBox_DropDownClosed(object sender, System.EventArgs e)
        {
            if (ShieldEvent)
            {
                return;
            }

            ShieldEvent = true;

            var scanInterface = ComboBox.SelectedValue as string;

            if (string.IsNullOrEmpty(scanInterface))
            {
                log.Error("无法获取当前选中的扫描接口");
                goto Result;
            }

            if (scanInterface == __LastSelectedScanInterface)
            {
                goto Result;
            }

            __LastSelectedScanInterface = scanInterface;

            var tst = AppSession.GetAppBean("TSTComboBox").GetValue<ValriNia.Instance.GUI.TSTComboBox>();
            var scanType = tst.SelectedValue as string;

            if (string.IsNullOrEmpty(scanType))
            {
                log.Error("无法获取当前选中的扫描类型");
                goto Result;
            }

            var getDDLVParam = new Newtonsoft.Json.Linq.JObject();
            getDDLVParam["ScanType"] = scanType;
            getDDLVParam["ScanInterface"] = scanInterface;
            getDDLVParam["CreateIfNotExist"] = false;

            // 获取设备数据列表视图
            var tddlvManager = AppSession.GetAppBean("TDDLVManager").GetValue<ValriNia.ITDDLVManager>();
            var tddlv = tddlvManager.GetTDDLV(getDDLVParam);

            if (tddlv == null)
            {
                getDDLVParam = new Newtonsoft.Json.Linq.JObject();
                getDDLVParam["ScanType"] = scanType;
                getDDLVParam["ScanInterface"] = scanInterface;
                getDDLVParam["CreateIfNotExist"] = true;

                // 获取设备数据列表视图，如果不存在，则创建一个新的
                tddlv = tddlvManager.GetTDDLV(getDDLVParam);

                var tddlvControl = tddlv as System.Windows.Forms.Control;

                if (tddlvControl == null)
                {
                    var tddlvType = tddlv.GetType();
                    var tddlvTypeName = tddlvType.FullName;

                    var sb = new System.Text.StringBuilder("无法将设备数据列表视图转换为控件: ");
                    sb.Append("ITDDLV: ");
                    sb.Append(tddlvTypeName);

                    log.Error(sb.ToString());

                    goto Result;
                }

                // 显示一个设备数据列表
                var tMainWindow = AppSession.GetAppBean("TMainWindow").GetValue<ValriNia.ITMainWindow>();
                tMainWindow.ShowControl(tddlvControl);

                log.Debug("调用异步任务模块获取设备列表");

                // 异步获取设备列表
                {
                    var getDeviceListParam = new Newtonsoft.Json.Linq.JObject();
                    getDeviceListParam["ScanType"] = scanType;
                    getDeviceListParam["ScanInterface"] = scanInterface;
                    getDeviceListParam["ShowUI"] = false;

                    new System.Threading.Thread(() =>
                    {
                        ServerClient
                            .CreateRequest("/Actuator/ScanDevice", getDeviceListParam)
                            .Success(
                                (_) =>
                                {
                                    log.Debug("异步任务模块成功获取设备列表");
                                }
                            )
                            .Error(
                                (ex) =>
                                {
                                    log.Error(ex, "异步任务模块未能成功获取设备列表");
                                }
                            )
                            .Request();
                    })
                    .Start();
                }

                goto Result;
            }

            // 应用设备数据列表视图扩展过滤器
            var tddfManager = AppSession.GetAppBean("TDDFManager").GetValue<ValriNia.ITDDFManager>();
            var tddfFilter = tddfManager.Filter;
            tddlv.ApplyFilter(tddfFilter);

            // 显示一个设备数据列表
            {
                var tddlvControl = tddlv as System.Windows.Forms.Control;

                if (tddlvControl == null)
                {
                    var tddlvType = tddlv.GetType();
                    var tddlvTypeName = tddlvType.FullName;

                    var sb = new System.Text.StringBuilder("无法将设备数据列表视图转换为控件: ");
                    sb.Append("ITDDLV: ");
                    sb.Append(tddlvTypeName);

                    log.Error(sb.ToString());

                    goto Result;
                }

                // 显示一个设备数据列表
                var tMainWindow = AppSession.GetAppBean("TMainWindow").GetValue<ValriNia.ITMainWindow>();
                tMainWindow.ShowControl(tddlvControl);
            }

        Result:
            ShieldEvent = false;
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ValriNia.Instance.GUI.TSIComboBox));
            // 
            // TSIComboBox
            // 
            this.AutoToolTip = true;
            this.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this, "$this");
            this.DropDown += new System.EventHandler(this.TSIComboBox_DropDown);
            this.DropDownClosed += new System.EventHandler(this.TSIComboBox_DropDownClosed);
        }

        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();
    }
}
