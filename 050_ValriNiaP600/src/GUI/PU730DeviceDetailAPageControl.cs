/*
 * Shows the details of one PU730 device and lets the user rename it or start a time sync. The
 * device is identified by the "IPAddress" entry of the JToken stored in Tag. RenderUI fetches the
 * detail on a new thread through the server client and translates the message texts on that same
 * thread. It then passes the result to RenderDetail on the thread that owns the root GUI. The
 * button handlers check their input on the UI thread and send their remote request from a new
 * thread. ShieldEvent is shared by all three event handlers, and the translated texts they show
 * are set only by RenderUI's thread.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.UI.Local;
using System;
using System.ComponentModel;
using System.Threading;
using Newtonsoft.Json.Linq;
using NLog;
using System.Windows.Forms;
using System.Text;

namespace ValriNia.P600.GUI
{
    /// <summary>
    /// The control shows details only once Tag holds a JToken with an "IPAddress" value and
    /// RenderUI has run; CloseUI drops the injected references.
    /// </summary>
    [ToolboxItem(false)]
    [AppUI(Name = "PU730DeviceDetailAPageControl", Type = typeof(PU730DeviceDetailAPageControl))]
    public class PU730DeviceDetailAPageControl : UserControl, IAppUI, IAppUIRender, IAppUICloser
    {
        #region 初始化相关

        private static Logger log = LogManager.GetCurrentClassLogger();

        //客户端
        [AppResource]
        public Mimevan.Tools.CSS.Local.IEventServerClient ServerClient;

        //语言辅助
        [AppResource("LanguageHelper")]
        public TorvoLin.ILanguageHelper LanguageHelper;

        //界面堆栈
        [AppResource("GUIStack")]
        public TorvoLin.IGUIStack GUIStack;

        /// <summary>
        /// Re-entry flag shared by both click handlers and the name TextChanged handler. Each
        /// handler sets it on entry and clears it on every return path, so while one handler is
        /// showing a MessageBox, the others do nothing.
        /// </summary>
        private bool ShieldEvent = false;

        /// <summary>
        /// Unit suffix appended after the day count in the running-time text. This field and the
        /// ones below stay null until RenderUI's thread has fetched the detail successfully.
        /// </summary>
        private string DaysText;

        private string HoursText;

        private string MinutesText;

        private string SecondsText;

        /// <summary>
        /// Caption for the error message boxes shown by the name checks.
        /// </summary>
        private string ErrorText;

        /// <summary>
        /// Shown when the trimmed device name is empty at the time of an update click.
        /// </summary>
        private string DeviceNameNULL;

        /// <summary>
        /// Shown when a name is over 32 long, both by the update click (character count) and by the
        /// TextChanged check (Punycode length).
        /// </summary>
        private string DeviceNameTooLongNULL;

        public void RenderUI()
        {
            // Without a JToken in Tag, or without an IPAddress in it, nothing is requested and the
            // fields stay as they are.
            if (!(Tag is JToken deviceParam))
            {
                return;
            }
            var ipAddress = deviceParam.Value<string>("IPAddress");
            if (string.IsNullOrEmpty(ipAddress))
            {
                return;
            }
            // Captured here so that the thread never reads the fields, which CloseUI sets to null.
            var serverClient = ServerClient;
            var languageHelper = LanguageHelper;
            var guiStack = GUIStack;
            //查询设备详情
            new Thread(new ThreadStart(() =>
            {
                log.Debug("调用远程任务模块获取设备详情");
                JToken detailJToken = null;
                // detailJToken is checked only after Request returns, so this code relies on the
                // callbacks having run by then. An error leaves it null and ends the thread.
                serverClient.CreateRequest("/Remoter/PU730/GetDeviceDetail", ipAddress)
                .Success((detailObject) =>
                {
                    log.Debug("远程任务模块成功获取设备详情");
                    // A result that is not a JToken becomes null through 'as', which is then
                    // treated as a failure.
                    detailJToken = detailObject as JToken;
                })
                .Error((ex) =>
                {
                    log.Error(ex, "远程任务模块未能成功获取设备详情");
                })
                .Request();
                if (detailJToken == null)
                {
                    log.Error("无法获取设备详情");
                    return;
                }
                ////语言翻译,为了效率在子线程中进行
                DaysText = languageHelper.Translate("${P600.Time.Days}");
                HoursText = languageHelper.Translate("${P600.Time.Hours}");
                MinutesText = languageHelper.Translate("${P600.Time.Minutes}");
                SecondsText = languageHelper.Translate("${P600.Time.Seconds}");
                ErrorText = languageHelper.Translate("${P600.MessageType.Error}");
                DeviceNameNULL = languageHelper.Translate("${P600.GUI.Device.Detail.DeviceNameNULL}");
                DeviceNameTooLongNULL = languageHelper.Translate("${P600.GUI.Device.Detail.DeviceNameTooLong}");
                //UI显示
                guiStack.RootGUI.BeginInvoke(new MethodInvoker(() =>
                {
                    // Runs on the root GUI's thread. Suspending layout lets the many text
                    // assignments in RenderDetail lay out in one pass when ResumeLayout(true)
                    // runs.
                    SuspendLayout();
                    RenderDetail(detailJToken);
                    ResumeLayout(true);
                }));
            })).Start();
        }

        /// <summary>
        /// Clears the injected references. Worker threads still running keep the copies they took
        /// before they started.
        /// </summary>
        public void CloseUI()
        {
            ServerClient = null;
            GUIStack = null;
            LanguageHelper = null;
        }

        #endregion 初始化相关

        /// <summary>
        /// Disposed in Dispose when set; InitializeComponent never assigns it, so it stays null
        /// here.
        /// </summary>
        private IContainer components = null;

        private Button ntpBtn;
        private Button updateDeviceNameBtn;
        private TextBox runningTimeTB;
        private TextBox systemTimeTB;
        private TextBox serialNumberTB;
        private TextBox softwareVersionTB;
        private TextBox hardwareVersionTB;
        private TextBox deviceNameTB;
        private TextBox deviceTypeTB;
        private Label runningTimeLB;
        private Label systemTimeLB;
        private Label serialNumberLB;
        private Label softwareVersionLB;
        private Label hardwareVersionLB;
        private Label deviceNameLB;
        private Label deviceTypeLB;
        private TableLayoutPanel centerTLP;
        private Panel deviceTypeLBPanel;
        private Panel deviceNameLBPanel;
        private Panel hardwareVersionLBPanel;
        private Panel softwareVersionLBPanel;
        private Panel softwareBuildTimeLBPanel;
        private Panel serialNumberLBPanel;
        private Panel runningTimeLBPanel;
        private Panel deviceTypeTBPanel;
        private Panel deviceNameTBPanel;
        private Panel hardwareVersionTBPanel;
        private Panel softwareVersionTBPanel;
        private Panel softwareBuildTimeTBPanel;
        private Panel serialNumberTBPanel;
        private Panel ntpButtonPanel;
        private Panel updateDeviceNameButtonPanel;
        private Panel runningTimeTBPanel;
        private Panel systemTimeLBPanel;
        private Panel systemTimeTBPanel;
        private Label softwareBuildTimeLB;
        private TextBox softwareBuildTimeTB;
        private Panel devicePostionLBPanel;
        private Panel devicePositionTBPanel;
        private Panel partNumberLBPanel;
        private Panel partNumberTBPanel;
        private Label devicePostionLB;
        private TextBox devicePositionTB;
        private Label partNumberLB;
        private TextBox partNumberTB;

        /// <summary>
        /// 构造函数
        /// </summary>
        public PU730DeviceDetailAPageControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 显示详情数据
        /// </summary>
        /// <param name="param"></param>
        private void RenderDetail(JToken param)
        {
            // A null detail leaves every text box unchanged.
            if (param == null)
            {
                return;
            }
            var deviceType = param.Value<string>("DeviceType");
            var deviceName = param.Value<string>("DeviceName");
            var hardwareVersion = param.Value<string>("HardwareVersion");
            var softwareVersion = param.Value<string>("SoftwareVersion");
            var softwareBuildTime = param.Value<string>("SoftwareBuildTime");
            var serialNumber = param.Value<string>("SerialNumber");
            var runningTime = param.Value<long>("RunningTime");
            var systemTime = param.Value<long>("SystemTime");
            var devicePosition = param.Value<string>("DevicePosition");
            var partNumber = param.Value<string>("PartNumber");
            this.deviceTypeTB.Text = deviceType;
            this.deviceNameTB.Text = deviceName;
            this.hardwareVersionTB.Text = hardwareVersion;
            this.softwareVersionTB.Text = softwareVersion;
            this.softwareBuildTimeTB.Text = softwareBuildTime;
            this.serialNumberTB.Text = serialNumber;
            //运行时间
            var runningTimeTimeSpan = new TimeSpan(runningTime);
            var days = runningTimeTimeSpan.Days;
            var hours = runningTimeTimeSpan.Hours;
            var minutes = runningTimeTimeSpan.Minutes;
            var seconds = runningTimeTimeSpan.Seconds;
            var runningTimeStringBuilder = new StringBuilder();
            runningTimeStringBuilder.Append(days);
            runningTimeStringBuilder.Append(DaysText);
            runningTimeStringBuilder.Append(hours);
            runningTimeStringBuilder.Append(HoursText);
            runningTimeStringBuilder.Append(minutes);
            runningTimeStringBuilder.Append(MinutesText);
            runningTimeStringBuilder.Append(seconds);
            runningTimeStringBuilder.Append(SecondsText);
            var runningTimeText = runningTimeStringBuilder.ToString();
            this.runningTimeTB.Text = runningTimeText;
            //系统时间
            var systemTimeDateTime = DateTime.FromBinary(systemTime);
            var systemTimeText = systemTimeDateTime.ToString("yyyy/MM/dd HH:mm:ss");
            this.systemTimeTB.Text = systemTimeText;
            //设备位置
            this.devicePositionTB.Text = devicePosition;
            //零件编码
            this.partNumberTB.Text = partNumber;
        }

        /// <summary>
        /// 更新设备名
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void updateDeviceNameBtn_Click(object sender, EventArgs e)
        {
            // While the flag is set, the click is ignored. Every early return below clears it
            // again.
            if (!ShieldEvent)
            {
                ShieldEvent = true;
                if (!(Tag is JToken deviceParam))
                {
                    ShieldEvent = false;
                    return;
                }
                var ipAddress = deviceParam.Value<string>("IPAddress");
                if (string.IsNullOrEmpty(ipAddress))
                {
                    ShieldEvent = false;
                    return;
                }

                //名字为空
                var deviceName = this.deviceNameTB.Text.Trim();
                // The name is trimmed first, so a name of only spaces counts as empty.
                if (string.IsNullOrEmpty(deviceName))
                {
                    MessageBox.Show(GUIStack.Peek(), DeviceNameNULL, ErrorText, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    ShieldEvent = false;
                    return;
                }
                //名字长度如果大于32
                var deviceNameLength = deviceName.Length;
                // This check counts UTF-16 characters of the trimmed text, while
                // deviceNameTB_TextChanged counts the length of its Punycode form. A name with
                // non-ASCII characters can pass this check even after TextChanged has warned about
                // it.
                if (deviceNameLength > 32)
                {
                    MessageBox.Show(GUIStack.Peek(), DeviceNameTooLongNULL, ErrorText, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    ShieldEvent = false;
                    return;
                }

                log.Debug("调用远程任务模块修改设备名称");
                // Payload of the rename request: the device's IP address and the trimmed new name.
                var updateNameParam = new JObject();
                updateNameParam["IPAddress"] = ipAddress;
                updateNameParam["DeviceName"] = deviceName;
                var serverClient = ServerClient;
                //修改设备名称
                new Thread(new ThreadStart(() =>
                {
                    serverClient.CreateRequest("/Remoter/PU730/UpdateDeviceName", updateNameParam)
                    .Success((_) =>
                    {
                        log.Debug("远程任务模块成功修改设备名称");
                    })
                    .Error((ex) =>
                    {
                        log.Error(ex, "远程任务模块未能成功修改设备名称");
                    })
                    .Request();
                })).Start();
                // Cleared as soon as the thread starts, not when the request ends. The flag
                // therefore covers only the checks on the UI thread, and another click can start a
                // second request.
                ShieldEvent = false;
            }
        }

        /// <summary>
        /// 时间同步
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ntpBtn_Click(object sender, EventArgs e)
        {
            if (!ShieldEvent)
            {
                ShieldEvent = true;
                if (!(Tag is JToken deviceParam))
                {
                    ShieldEvent = false;
                    return;
                }
                var ipAddress = deviceParam.Value<string>("IPAddress");
                if (string.IsNullOrEmpty(ipAddress))
                {
                    ShieldEvent = false;
                    return;
                }
                log.Debug("调用远程任务模块时间同步");
                var serverClient = ServerClient;
                var guiStack = GUIStack;
                //时间同步
                new Thread(new ThreadStart(() =>
                {
                    //成功同步的系统时间
                    long systemTime0 = 0L;
                    // On success, the remote call returns the device's new system time as a long
                    // in DateTime binary form.
                    serverClient.CreateRequest("/Remoter/TSNMP/NTP/PU730/Startup", ipAddress)
                    .Success((systemTimeObject) =>
                    {
                        log.Debug("远程任务模块成功时间同步");
                        systemTime0 = (long)systemTimeObject;
                    })
                    .Error((ex) =>
                    {
                        log.Error(ex, "远程任务模块未能成功时间同步");
                    })
                    .Request();
                    // 0 doubles as the failure marker. An error, or a result of 0, leaves the text
                    // box unchanged.
                    if (systemTime0 == 0L)
                    {
                        log.Error("未能成功进行时间同步");
                        return;
                    }
                    //成功同步系统时间后
                    var systemTimeDateTime = DateTime.FromBinary(systemTime0);
                    // Formatting is done on the worker thread, so the UI callback only assigns the
                    // text.
                    var systemTimeText = systemTimeDateTime.ToString("yyyy/MM/dd HH:mm:ss");
                    //显示
                    guiStack.RootGUI.BeginInvoke(new MethodInvoker(() =>
                    {
                        this.systemTimeTB.Text = systemTimeText;
                    }));
                })).Start();
                ShieldEvent = false;
            }
        }
        /// <summary>
        /// 设备名称内容改变
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void deviceNameTB_TextChanged(object sender, EventArgs e)
        {
            // TextChanged also fires when RenderDetail writes the fetched name, so a loaded name
            // is checked as well as a typed one. The handler only warns and never changes the
            // text.
            if (!ShieldEvent)
            {
                ShieldEvent = true;
                var deviceName = this.deviceNameTB.Text.Trim();
                if (string.IsNullOrEmpty(deviceName))
                {
                    ShieldEvent = false;
                    return;
                }
                // The length limit applies to the ASCII (Punycode) form of the trimmed name. An
                // empty result skips the check.
                var asciiString = Nunycode.Punycode.ToAscii(deviceName);
                if (string.IsNullOrEmpty(asciiString))
                {
                    ShieldEvent = false;
                    return;
                }
                var asciiStringLength = asciiString.Length;
                if (asciiStringLength > 32)
                {
                    MessageBox.Show(GUIStack.Peek(), DeviceNameTooLongNULL, ErrorText, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    ShieldEvent = false;
                    return;
                }
                ShieldEvent = false;
            }
        }

        /// <summary>
        /// Frees the designer container when one was created, then lets the base class release the
        /// window and its child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the controls and nests each label and text box in its own panel inside
        /// centerTLP. Labels go in column 0, values in column 1 and the two buttons in column 2, on
        /// odd rows 1 to 19. Text, size and position come from the resource file through
        /// ApplyResources. Only deviceNameTB is editable; it is also the only box with a
        /// TextChanged handler.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(PU730DeviceDetailAPageControl));
            this.ntpBtn = new Button();
            this.updateDeviceNameBtn = new Button();
            this.runningTimeTB = new TextBox();
            this.systemTimeTB = new TextBox();
            this.serialNumberTB = new TextBox();
            this.softwareVersionTB = new TextBox();
            this.hardwareVersionTB = new TextBox();
            this.deviceNameTB = new TextBox();
            this.deviceTypeTB = new TextBox();
            this.runningTimeLB = new Label();
            this.systemTimeLB = new Label();
            this.serialNumberLB = new Label();
            this.softwareVersionLB = new Label();
            this.hardwareVersionLB = new Label();
            this.deviceNameLB = new Label();
            this.deviceTypeLB = new Label();
            this.centerTLP = new TableLayoutPanel();
            this.deviceTypeLBPanel = new Panel();
            this.deviceNameLBPanel = new Panel();
            this.hardwareVersionLBPanel = new Panel();
            this.softwareVersionLBPanel = new Panel();
            this.softwareBuildTimeLBPanel = new Panel();
            this.softwareBuildTimeLB = new Label();
            this.serialNumberLBPanel = new Panel();
            this.runningTimeLBPanel = new Panel();
            this.deviceTypeTBPanel = new Panel();
            this.deviceNameTBPanel = new Panel();
            this.hardwareVersionTBPanel = new Panel();
            this.softwareVersionTBPanel = new Panel();
            this.softwareBuildTimeTBPanel = new Panel();
            this.softwareBuildTimeTB = new TextBox();
            this.serialNumberTBPanel = new Panel();
            this.updateDeviceNameButtonPanel = new Panel();
            this.ntpButtonPanel = new Panel();
            this.runningTimeTBPanel = new Panel();
            this.systemTimeLBPanel = new Panel();
            this.systemTimeTBPanel = new Panel();
            this.devicePostionLBPanel = new Panel();
            this.devicePostionLB = new Label();
            this.devicePositionTBPanel = new Panel();
            this.devicePositionTB = new TextBox();
            this.partNumberLBPanel = new Panel();
            this.partNumberLB = new Label();
            this.partNumberTBPanel = new Panel();
            this.partNumberTB = new TextBox();
            this.centerTLP.SuspendLayout();
            this.deviceTypeLBPanel.SuspendLayout();
            this.deviceNameLBPanel.SuspendLayout();
            this.hardwareVersionLBPanel.SuspendLayout();
            this.softwareVersionLBPanel.SuspendLayout();
            this.softwareBuildTimeLBPanel.SuspendLayout();
            this.serialNumberLBPanel.SuspendLayout();
            this.runningTimeLBPanel.SuspendLayout();
            this.deviceTypeTBPanel.SuspendLayout();
            this.deviceNameTBPanel.SuspendLayout();
            this.hardwareVersionTBPanel.SuspendLayout();
            this.softwareVersionTBPanel.SuspendLayout();
            this.softwareBuildTimeTBPanel.SuspendLayout();
            this.serialNumberTBPanel.SuspendLayout();
            this.updateDeviceNameButtonPanel.SuspendLayout();
            this.ntpButtonPanel.SuspendLayout();
            this.runningTimeTBPanel.SuspendLayout();
            this.systemTimeLBPanel.SuspendLayout();
            this.systemTimeTBPanel.SuspendLayout();
            this.devicePostionLBPanel.SuspendLayout();
            this.devicePositionTBPanel.SuspendLayout();
            this.partNumberLBPanel.SuspendLayout();
            this.partNumberTBPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // ntpBtn
            // 
            resources.ApplyResources(this.ntpBtn, "ntpBtn");
            this.ntpBtn.Name = "ntpBtn";
            this.ntpBtn.UseVisualStyleBackColor = true;
            this.ntpBtn.Click += new EventHandler(this.ntpBtn_Click);
            // 
            // updateDeviceNameBtn
            // 
            resources.ApplyResources(this.updateDeviceNameBtn, "updateDeviceNameBtn");
            this.updateDeviceNameBtn.Name = "updateDeviceNameBtn";
            this.updateDeviceNameBtn.UseVisualStyleBackColor = true;
            this.updateDeviceNameBtn.Click += new EventHandler(this.updateDeviceNameBtn_Click);
            // 
            // runningTimeTB
            // 
            resources.ApplyResources(this.runningTimeTB, "runningTimeTB");
            this.runningTimeTB.Name = "runningTimeTB";
            this.runningTimeTB.ReadOnly = true;
            // 
            // systemTimeTB
            // 
            resources.ApplyResources(this.systemTimeTB, "systemTimeTB");
            this.systemTimeTB.Name = "systemTimeTB";
            this.systemTimeTB.ReadOnly = true;
            // 
            // serialNumberTB
            // 
            resources.ApplyResources(this.serialNumberTB, "serialNumberTB");
            this.serialNumberTB.Name = "serialNumberTB";
            this.serialNumberTB.ReadOnly = true;
            // 
            // softwareVersionTB
            // 
            resources.ApplyResources(this.softwareVersionTB, "softwareVersionTB");
            this.softwareVersionTB.Name = "softwareVersionTB";
            this.softwareVersionTB.ReadOnly = true;
            // 
            // hardwareVersionTB
            // 
            resources.ApplyResources(this.hardwareVersionTB, "hardwareVersionTB");
            this.hardwareVersionTB.Name = "hardwareVersionTB";
            this.hardwareVersionTB.ReadOnly = true;
            // 
            // deviceNameTB
            // 
            resources.ApplyResources(this.deviceNameTB, "deviceNameTB");
            this.deviceNameTB.Name = "deviceNameTB";
            this.deviceNameTB.TextChanged += new EventHandler(this.deviceNameTB_TextChanged);
            // 
            // deviceTypeTB
            // 
            resources.ApplyResources(this.deviceTypeTB, "deviceTypeTB");
            this.deviceTypeTB.Name = "deviceTypeTB";
            this.deviceTypeTB.ReadOnly = true;
            // 
            // runningTimeLB
            // 
            resources.ApplyResources(this.runningTimeLB, "runningTimeLB");
            this.runningTimeLB.Name = "runningTimeLB";
            // 
            // systemTimeLB
            // 
            resources.ApplyResources(this.systemTimeLB, "systemTimeLB");
            this.systemTimeLB.Name = "systemTimeLB";
            // 
            // serialNumberLB
            // 
            resources.ApplyResources(this.serialNumberLB, "serialNumberLB");
            this.serialNumberLB.Name = "serialNumberLB";
            // 
            // softwareVersionLB
            // 
            resources.ApplyResources(this.softwareVersionLB, "softwareVersionLB");
            this.softwareVersionLB.Name = "softwareVersionLB";
            // 
            // hardwareVersionLB
            // 
            resources.ApplyResources(this.hardwareVersionLB, "hardwareVersionLB");
            this.hardwareVersionLB.Name = "hardwareVersionLB";
            // 
            // deviceNameLB
            // 
            resources.ApplyResources(this.deviceNameLB, "deviceNameLB");
            this.deviceNameLB.Name = "deviceNameLB";
            // 
            // deviceTypeLB
            // 
            resources.ApplyResources(this.deviceTypeLB, "deviceTypeLB");
            this.deviceTypeLB.Name = "deviceTypeLB";
            // 
            // centerTLP
            // 
            resources.ApplyResources(this.centerTLP, "centerTLP");
            this.centerTLP.Controls.Add(this.deviceTypeLBPanel, 0, 1);
            this.centerTLP.Controls.Add(this.deviceNameLBPanel, 0, 3);
            this.centerTLP.Controls.Add(this.hardwareVersionLBPanel, 0, 5);
            this.centerTLP.Controls.Add(this.softwareVersionLBPanel, 0, 7);
            this.centerTLP.Controls.Add(this.softwareBuildTimeLBPanel, 0, 9);
            this.centerTLP.Controls.Add(this.serialNumberLBPanel, 0, 11);
            this.centerTLP.Controls.Add(this.runningTimeLBPanel, 0, 13);
            this.centerTLP.Controls.Add(this.deviceTypeTBPanel, 1, 1);
            this.centerTLP.Controls.Add(this.deviceNameTBPanel, 1, 3);
            this.centerTLP.Controls.Add(this.hardwareVersionTBPanel, 1, 5);
            this.centerTLP.Controls.Add(this.softwareVersionTBPanel, 1, 7);
            this.centerTLP.Controls.Add(this.softwareBuildTimeTBPanel, 1, 9);
            this.centerTLP.Controls.Add(this.serialNumberTBPanel, 1, 11);
            this.centerTLP.Controls.Add(this.updateDeviceNameButtonPanel, 2, 3);
            this.centerTLP.Controls.Add(this.ntpButtonPanel, 2, 15);
            this.centerTLP.Controls.Add(this.runningTimeTBPanel, 1, 13);
            this.centerTLP.Controls.Add(this.systemTimeLBPanel, 0, 15);
            this.centerTLP.Controls.Add(this.systemTimeTBPanel, 1, 15);
            this.centerTLP.Controls.Add(this.devicePostionLBPanel, 0, 17);
            this.centerTLP.Controls.Add(this.devicePositionTBPanel, 1, 17);
            this.centerTLP.Controls.Add(this.partNumberLBPanel, 0, 19);
            this.centerTLP.Controls.Add(this.partNumberTBPanel, 1, 19);
            this.centerTLP.Name = "centerTLP";
            // 
            // deviceTypeLBPanel
            // 
            this.deviceTypeLBPanel.Controls.Add(this.deviceTypeLB);
            resources.ApplyResources(this.deviceTypeLBPanel, "deviceTypeLBPanel");
            this.deviceTypeLBPanel.Name = "deviceTypeLBPanel";
            // 
            // deviceNameLBPanel
            // 
            this.deviceNameLBPanel.Controls.Add(this.deviceNameLB);
            resources.ApplyResources(this.deviceNameLBPanel, "deviceNameLBPanel");
            this.deviceNameLBPanel.Name = "deviceNameLBPanel";
            // 
            // hardwareVersionLBPanel
            // 
            this.hardwareVersionLBPanel.Controls.Add(this.hardwareVersionLB);
            resources.ApplyResources(this.hardwareVersionLBPanel, "hardwareVersionLBPanel");
            this.hardwareVersionLBPanel.Name = "hardwareVersionLBPanel";
            // 
            // softwareVersionLBPanel
            // 
            this.softwareVersionLBPanel.Controls.Add(this.softwareVersionLB);
            resources.ApplyResources(this.softwareVersionLBPanel, "softwareVersionLBPanel");
            this.softwareVersionLBPanel.Name = "softwareVersionLBPanel";
            // 
            // softwareBuildTimeLBPanel
            // 
            this.softwareBuildTimeLBPanel.Controls.Add(this.softwareBuildTimeLB);
            resources.ApplyResources(this.softwareBuildTimeLBPanel, "softwareBuildTimeLBPanel");
            this.softwareBuildTimeLBPanel.Name = "softwareBuildTimeLBPanel";
            // 
            // softwareBuildTimeLB
            // 
            resources.ApplyResources(this.softwareBuildTimeLB, "softwareBuildTimeLB");
            this.softwareBuildTimeLB.Name = "softwareBuildTimeLB";
            // 
            // serialNumberLBPanel
            // 
            this.serialNumberLBPanel.Controls.Add(this.serialNumberLB);
            resources.ApplyResources(this.serialNumberLBPanel, "serialNumberLBPanel");
            this.serialNumberLBPanel.Name = "serialNumberLBPanel";
            // 
            // runningTimeLBPanel
            // 
            this.runningTimeLBPanel.Controls.Add(this.runningTimeLB);
            resources.ApplyResources(this.runningTimeLBPanel, "runningTimeLBPanel");
            this.runningTimeLBPanel.Name = "runningTimeLBPanel";
            // 
            // deviceTypeTBPanel
            // 
            this.deviceTypeTBPanel.Controls.Add(this.deviceTypeTB);
            resources.ApplyResources(this.deviceTypeTBPanel, "deviceTypeTBPanel");
            this.deviceTypeTBPanel.Name = "deviceTypeTBPanel";
            // 
            // deviceNameTBPanel
            // 
            this.deviceNameTBPanel.Controls.Add(this.deviceNameTB);
            resources.ApplyResources(this.deviceNameTBPanel, "deviceNameTBPanel");
            this.deviceNameTBPanel.Name = "deviceNameTBPanel";
            // 
            // hardwareVersionTBPanel
            // 
            this.hardwareVersionTBPanel.Controls.Add(this.hardwareVersionTB);
            resources.ApplyResources(this.hardwareVersionTBPanel, "hardwareVersionTBPanel");
            this.hardwareVersionTBPanel.Name = "hardwareVersionTBPanel";
            // 
            // softwareVersionTBPanel
            // 
            this.softwareVersionTBPanel.Controls.Add(this.softwareVersionTB);
            resources.ApplyResources(this.softwareVersionTBPanel, "softwareVersionTBPanel");
            this.softwareVersionTBPanel.Name = "softwareVersionTBPanel";
            // 
            // softwareBuildTimeTBPanel
            // 
            this.softwareBuildTimeTBPanel.Controls.Add(this.softwareBuildTimeTB);
            resources.ApplyResources(this.softwareBuildTimeTBPanel, "softwareBuildTimeTBPanel");
            this.softwareBuildTimeTBPanel.Name = "softwareBuildTimeTBPanel";
            // 
            // softwareBuildTimeTB
            // 
            resources.ApplyResources(this.softwareBuildTimeTB, "softwareBuildTimeTB");
            this.softwareBuildTimeTB.Name = "softwareBuildTimeTB";
            this.softwareBuildTimeTB.ReadOnly = true;
            // 
            // serialNumberTBPanel
            // 
            this.serialNumberTBPanel.Controls.Add(this.serialNumberTB);
            resources.ApplyResources(this.serialNumberTBPanel, "serialNumberTBPanel");
            this.serialNumberTBPanel.Name = "serialNumberTBPanel";
            // 
            // updateDeviceNameButtonPanel
            // 
            this.updateDeviceNameButtonPanel.Controls.Add(this.updateDeviceNameBtn);
            resources.ApplyResources(this.updateDeviceNameButtonPanel, "updateDeviceNameButtonPanel");
            this.updateDeviceNameButtonPanel.Name = "updateDeviceNameButtonPanel";
            // 
            // ntpButtonPanel
            // 
            this.ntpButtonPanel.Controls.Add(this.ntpBtn);
            resources.ApplyResources(this.ntpButtonPanel, "ntpButtonPanel");
            this.ntpButtonPanel.Name = "ntpButtonPanel";
            // 
            // runningTimeTBPanel
            // 
            this.runningTimeTBPanel.Controls.Add(this.runningTimeTB);
            resources.ApplyResources(this.runningTimeTBPanel, "runningTimeTBPanel");
            this.runningTimeTBPanel.Name = "runningTimeTBPanel";
            // 
            // systemTimeLBPanel
            // 
            this.systemTimeLBPanel.Controls.Add(this.systemTimeLB);
            resources.ApplyResources(this.systemTimeLBPanel, "systemTimeLBPanel");
            this.systemTimeLBPanel.Name = "systemTimeLBPanel";
            // 
            // systemTimeTBPanel
            // 
            this.systemTimeTBPanel.Controls.Add(this.systemTimeTB);
            resources.ApplyResources(this.systemTimeTBPanel, "systemTimeTBPanel");
            this.systemTimeTBPanel.Name = "systemTimeTBPanel";
            // 
            // devicePostionLBPanel
            // 
            this.devicePostionLBPanel.Controls.Add(this.devicePostionLB);
            resources.ApplyResources(this.devicePostionLBPanel, "devicePostionLBPanel");
            this.devicePostionLBPanel.Name = "devicePostionLBPanel";
            // 
            // devicePostionLB
            // 
            resources.ApplyResources(this.devicePostionLB, "devicePostionLB");
            this.devicePostionLB.Name = "devicePostionLB";
            // 
            // devicePositionTBPanel
            // 
            this.devicePositionTBPanel.Controls.Add(this.devicePositionTB);
            resources.ApplyResources(this.devicePositionTBPanel, "devicePositionTBPanel");
            this.devicePositionTBPanel.Name = "devicePositionTBPanel";
            // 
            // devicePositionTB
            // 
            resources.ApplyResources(this.devicePositionTB, "devicePositionTB");
            this.devicePositionTB.Name = "devicePositionTB";
            this.devicePositionTB.ReadOnly = true;
            // 
            // partNumberLBPanel
            // 
            this.partNumberLBPanel.Controls.Add(this.partNumberLB);
            resources.ApplyResources(this.partNumberLBPanel, "partNumberLBPanel");
            this.partNumberLBPanel.Name = "partNumberLBPanel";
            // 
            // partNumberLB
            // 
            resources.ApplyResources(this.partNumberLB, "partNumberLB");
            this.partNumberLB.Name = "partNumberLB";
            // 
            // partNumberTBPanel
            // 
            this.partNumberTBPanel.Controls.Add(this.partNumberTB);
            resources.ApplyResources(this.partNumberTBPanel, "partNumberTBPanel");
            this.partNumberTBPanel.Name = "partNumberTBPanel";
            // 
            // partNumberTB
            // 
            resources.ApplyResources(this.partNumberTB, "partNumberTB");
            this.partNumberTB.Name = "partNumberTB";
            this.partNumberTB.ReadOnly = true;
            // 
            // PU730DeviceDetailAPageControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Controls.Add(this.centerTLP);
            this.Name = "PU730DeviceDetailAPageControl";
            this.centerTLP.ResumeLayout(false);
            this.deviceTypeLBPanel.ResumeLayout(false);
            this.deviceTypeLBPanel.PerformLayout();
            this.deviceNameLBPanel.ResumeLayout(false);
            this.deviceNameLBPanel.PerformLayout();
            this.hardwareVersionLBPanel.ResumeLayout(false);
            this.hardwareVersionLBPanel.PerformLayout();
            this.softwareVersionLBPanel.ResumeLayout(false);
            this.softwareVersionLBPanel.PerformLayout();
            this.softwareBuildTimeLBPanel.ResumeLayout(false);
            this.softwareBuildTimeLBPanel.PerformLayout();
            this.serialNumberLBPanel.ResumeLayout(false);
            this.serialNumberLBPanel.PerformLayout();
            this.runningTimeLBPanel.ResumeLayout(false);
            this.runningTimeLBPanel.PerformLayout();
            this.deviceTypeTBPanel.ResumeLayout(false);
            this.deviceTypeTBPanel.PerformLayout();
            this.deviceNameTBPanel.ResumeLayout(false);
            this.deviceNameTBPanel.PerformLayout();
            this.hardwareVersionTBPanel.ResumeLayout(false);
            this.hardwareVersionTBPanel.PerformLayout();
            this.softwareVersionTBPanel.ResumeLayout(false);
            this.softwareVersionTBPanel.PerformLayout();
            this.softwareBuildTimeTBPanel.ResumeLayout(false);
            this.softwareBuildTimeTBPanel.PerformLayout();
            this.serialNumberTBPanel.ResumeLayout(false);
            this.serialNumberTBPanel.PerformLayout();
            this.updateDeviceNameButtonPanel.ResumeLayout(false);
            this.ntpButtonPanel.ResumeLayout(false);
            this.runningTimeTBPanel.ResumeLayout(false);
            this.runningTimeTBPanel.PerformLayout();
            this.systemTimeLBPanel.ResumeLayout(false);
            this.systemTimeLBPanel.PerformLayout();
            this.systemTimeTBPanel.ResumeLayout(false);
            this.systemTimeTBPanel.PerformLayout();
            this.devicePostionLBPanel.ResumeLayout(false);
            this.devicePostionLBPanel.PerformLayout();
            this.devicePositionTBPanel.ResumeLayout(false);
            this.devicePositionTBPanel.PerformLayout();
            this.partNumberLBPanel.ResumeLayout(false);
            this.partNumberLBPanel.PerformLayout();
            this.partNumberTBPanel.ResumeLayout(false);
            this.partNumberTBPanel.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
