/*
 * Dialog for editing an existing CI710 slave device. On load it puts the device JToken from Tag
 * into an injected page control, then fetches the device's ETH and COM protocol lists from the
 * server by its Id and fills each panel only when its list is non-empty. On save all three parts
 * are validated, the results are written back into the same JToken, and the update request runs on
 * a worker thread that returns the close or the failure message to the UI thread. RenderUI pushes
 * the form onto the GUI stack, and CloseUI, reached from FormClosing, pops it. ShieldEvent blocks
 * saves while rendering and while an update is in progress.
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
using TorvoLin.Common.TATK;

namespace PelmeDor.P700.GUI
{
    /// <summary>
    /// 修改CI710型号的从站设备界面
    /// </summary>
    [AppUI(Name = "UpdateCI710SlaveDevicePageForm", Type = typeof(UpdateCI710SlaveDevicePageForm))]
    public class UpdateCI710SlaveDevicePageForm : Form, IAppUI
    {
        #region IoC容器注入字段
        /// <summary>
        /// 事件服务器客户端模块
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 语言转换助手模块
        /// </summary>
        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;

        /// <summary>
        /// GUI界面堆栈管理模块
        /// </summary>
        [AppResource("GUIStack")]
        public IGUIStack GUIStack;

        /// <summary>
        /// 页面按钮控件
        /// </summary>
        [AppResource("CI710SlaveDevicePageControl")]
        public CI710SlaveDevicePageControl PageControl;
        #endregion

        #region IoC构造函数注入属性

        /// <summary>
        /// ETH配置数据设置面板
        /// </summary>
        [AppInjection]
        public PelmeDor.P700.GUI.CI710.ETHProtocolConfigPanel ETHConfigPanel => ethProtocolConfigPanel;

        /// <summary>
        /// COM配置数据设置面板
        /// </summary>
        [AppInjection]
        public PelmeDor.P700.GUI.CI710.COMProtocolConfigPanel COMConfigPanel => comProtocolConfigPanel;

        #endregion

        #region IAppUI接口实现

        /// <summary>
        /// 绘制UI界面
        /// </summary>
        public void RenderUI()
        {
            // While set, saveBtn_Click ignores clicks, including during the two list queries
            // below.
            ShieldEvent = true;
            JToken slaveDeviceJToken = this.Tag as JToken;
            if (slaveDeviceJToken != null)
            {
                // Both lists are queried from the server with this Id rather than read from the
                // JToken.
                string deviceId = slaveDeviceJToken.Value<string>("Id");
                PageControl.Tag = slaveDeviceJToken;
                PageControl.Dock = DockStyle.Fill;
                topPanel.Controls.Add(PageControl);

                bool redundance = slaveDeviceJToken.Value<bool>("Redundance");
                ethProtocolConfigPanel.Redundancy = redundance;

                log.Debug("调用数据库模块获取网络配置列表");
                // ethJArray is read as soon as Request returns, so this code depends on the
                // callback having run by then; on error it stays null.
                JArray ethJArray = null;
                //查询数据库得到网络配置列表
                ServerClient.CreateRequest("/ETHProtocol/GetProtocolList", deviceId)
                    .Success(ethListObject =>
                    {
                        log.Debug("数据库模块成功获取网络配置列表");
                        ethJArray = ethListObject as JArray;
                    }).Error(ex =>
                    {
                        log.Error(ex, "数据库模块未能成功获取网络配置列表");
                    }).Request();

                // An empty or missing list leaves the panel without a Tag and unrendered, in
                // whatever state InitializeComponent left it.
                if (ethJArray != null && ethJArray.Count > 0)
                {
                    ethProtocolConfigPanel.Tag = ethJArray;
                    ethProtocolConfigPanel.RenderUI();
                }

                log.Debug("调用数据库模块获取串行端口列表");
                // The COM panel follows the same rule as the ETH list: it is filled only from a
                // non-empty array.
                JArray comJArray = null;
                //查询数据库得到串行端口列表
                ServerClient.CreateRequest("/SlaveCOMProtocol/GetProtocolList", deviceId)
                    .Success(comListObject =>
                    {
                        log.Debug("数据库模块成功获取串行端口列表");
                        comJArray = comListObject as JArray;
                    }).Error(ex =>
                    {
                        log.Error(ex, "数据库模块未能成功获取串行端口列表");
                    }).Request();

                if (comJArray != null && comJArray.Count > 0)
                {
                    comProtocolConfigPanel.Tag = comJArray;
                    comProtocolConfigPanel.RenderUI();
                }
            }
            ShieldEvent = false;

            // Pushed even when Tag holds no JToken; each push is matched by the Pop in CloseUI.
            GUIStack.Push(this);
        }

        /// <summary>
        /// 关闭UI界面
        /// </summary>
        public void CloseUI()
        {
            //从GUI界面堆栈中弹出这个GUI界面
            if (GUIStack != null)
            {
                GUIStack.Pop();
                // Nulling the field makes a second CloseUI skip the Pop; the save worker is not
                // affected because it copied its own reference before starting.
                GUIStack = null;
            }

            LanguageHelper = null;
            ServerClient = null;

            PageControl?.CloseUI();
            ethProtocolConfigPanel?.CloseUI();
            comProtocolConfigPanel?.CloseUI();
        }
        #endregion

        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        public UpdateCI710SlaveDevicePageForm()
        {
            ShieldEvent = true;

            InitializeComponent();

            ShieldEvent = false;
        }
        #endregion

        #region 检查用户输入
        /// <summary>
        /// 对用户的输入进行检查
        /// </summary>
        /// <returns>从站设备JToken对象，如果为null则验证失败</returns>
        private JToken Check()
        {
            log.Debug("检查用户的输入是否正确...");

            JToken deviceJToken = null;
            JArray ethJArray = null;
            JArray comJArray = null;
            bool result = false;

            JToken pageControlCheckResult = null;
            // The checks run left to right and stop at the first failure, so the COM list is
            // checked only when the device fields and the ETH list passed.
            if (PageControl.CheckDevice(out pageControlCheckResult)
                && ethProtocolConfigPanel.CheckETHList(out ethJArray)
                && comProtocolConfigPanel.CheckCOMList(out comJArray))
            {
                // The Tag JToken is updated in place and returned, so the edits stay in it even if
                // the update request later fails.
                deviceJToken = this.Tag as JToken;
                if (deviceJToken != null)
                {
                    //将检查之后得到的值设置到jToken中
                    deviceJToken["Name"] = pageControlCheckResult["Name"];
                    deviceJToken["PositionId"] = pageControlCheckResult["PositionId"];
                    deviceJToken["PositionName"] = pageControlCheckResult["PositionName"];
                    deviceJToken["Protocol"] = pageControlCheckResult["Protocol"];
                    deviceJToken["ScanRate"] = pageControlCheckResult["ScanRate"];
                    deviceJToken["TCPTimeout"] = pageControlCheckResult["TCPTimeout"];
                    deviceJToken["AddrType"] = pageControlCheckResult["AddrType"];

                    // Both lists come from the panels' check output rather than from the arrays
                    // fetched in RenderUI, and they replace whatever the JToken held.
                    deviceJToken["ETHList"] = ethJArray;
                    deviceJToken["COMList"] = comJArray;

                    result = true;
                }
            }

            log.Debug("检查完成");

            // Null tells saveBtn_Click that validation failed; a Tag that is not a JToken also
            // yields null after the checks pass.
            if (result)
            {
                return deviceJToken;
            }
            else
            {
                return null;
            }
        }
        #endregion

        #region 窗口事件
        /// <summary>
        /// 当界面加载时触发
        /// </summary>
        /// <param name="sender">发送者</param>
        /// <param name="e">参数</param>
        private void UpdateCI710SlaveDevicePageForm_Load(object sender, EventArgs e)
        {
            // Because RenderUI runs on Load, Tag must already hold the device JToken with its Id
            // when the form is shown.
            RenderUI();
        }

        /// <summary>
        /// 当界面按下了关闭按钮后触发
        /// </summary>
        /// <param name="sender">发送者</param>
        /// <param name="e">参数</param>
        private void UpdateCI710SlaveDevicePageForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Reached on every close, including the worker's Close after a successful update.
            CloseUI();
        }

        /// <summary>
        /// 当按下了重置按钮后触发
        /// </summary>
        /// <param name="sender">发送者</param>
        /// <param name="e">参数</param>
        private void resetBtn_Click(object sender, EventArgs e)
        {
            // The reset button only closes the form; values an earlier failed save wrote into the
            // Tag JToken remain there.
            Close();
        }

        /// <summary>
        /// 当按下了保存按钮后触发
        /// </summary>
        /// <param name="sender">发送者</param>
        /// <param name="e">参数</param>
        private void saveBtn_Click(object sender, EventArgs e)
        {
            // Guards against a second click while Check runs and the request is in flight; the flag
            // is cleared only when the check or the update fails.
            if (!ShieldEvent)
            {
                ShieldEvent = true;
                JToken deviceJToken = Check();
                //如果用户输入校验通过
                if (deviceJToken != null)
                {
                    log.Debug("调用异步任务模块修改从站设备");
                    // The fields are copied into locals before the thread starts, so CloseUI
                    // nulling ServerClient and GUIStack does not change what the worker uses.
                    IEventServerClient serverClient = ServerClient;
                    IGUIStack guiStack = GUIStack;
                    //向异步任务模块发送修改从站设备的请求
                    new Thread(() =>
                    {
                        // This is set only by the Success callback, and the response value is
                        // ignored, so any success counts.
                        bool updated = false;
                        serverClient
                        .CreateRequest("/Actuator/Slave/CI710/UpdateDevice", deviceJToken)
                        .Success(_ =>
                        {
                            updated = true;
                            log.Debug("异步任务模块成功修改从站设备");
                        }).Error(ex =>
                        {
                            log.Error(ex, "异步任务模块未能成功修改从站设备");
                        }).Request();
                        // Close must run on the UI thread, so it is marshalled through the root
                        // GUI rather than called from the worker. The form closes when the update
                        // succeeded; a failure is shown and the form stays open with the edits.
                        guiStack.RootGUI.Invoke(new MethodInvoker(() =>
                        {
                            if (updated)
                            {
                                Close();
                            }
                            else
                            {
                                // Cleared before the message is shown, so a retry is possible once
                                // the box is dismissed.
                                ShieldEvent = false;
                                MessageBox.Show("修改CI710从站设备失败");
                            }
                        }));
                    }).Start();
                }
                else
                {
                    // Validation failed, so the flag is cleared at once and the next click is
                    // handled.
                    ShieldEvent = false;
                }
            }
        }
        #endregion

        #region 窗口设计器生成代码
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components is only non-null when designer-added parts needed a container, and it is
            // disposed before the base form.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UpdateCI710SlaveDevicePageForm));
            this.saveBtn = new System.Windows.Forms.Button();
            this.resetBtn = new System.Windows.Forms.Button();
            this.topPanel = new System.Windows.Forms.Panel();
            this.ethGB = new System.Windows.Forms.GroupBox();
            this.ethProtocolConfigPanel = new PelmeDor.P700.GUI.CI710.ETHProtocolConfigPanel();
            this.comGB = new System.Windows.Forms.GroupBox();
            this.comProtocolConfigPanel = new PelmeDor.P700.GUI.CI710.COMProtocolConfigPanel();
            this.ethGB.SuspendLayout();
            this.comGB.SuspendLayout();
            this.SuspendLayout();
            // 
            // saveBtn
            // 
            resources.ApplyResources(this.saveBtn, "saveBtn");
            this.saveBtn.Name = "saveBtn";
            this.saveBtn.UseVisualStyleBackColor = true;
            this.saveBtn.Click += new System.EventHandler(this.saveBtn_Click);
            // 
            // resetBtn
            // 
            resources.ApplyResources(this.resetBtn, "resetBtn");
            this.resetBtn.Name = "resetBtn";
            this.resetBtn.UseVisualStyleBackColor = true;
            this.resetBtn.Click += new System.EventHandler(this.resetBtn_Click);
            // 
            // topPanel
            // 
            this.topPanel.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.topPanel, "topPanel");
            this.topPanel.Name = "topPanel";
            // 
            // ethGB
            // 
            this.ethGB.Controls.Add(this.ethProtocolConfigPanel);
            resources.ApplyResources(this.ethGB, "ethGB");
            this.ethGB.Name = "ethGB";
            this.ethGB.TabStop = false;
            // 
            // ethProtocolConfigPanel
            // 
            resources.ApplyResources(this.ethProtocolConfigPanel, "ethProtocolConfigPanel");
            this.ethProtocolConfigPanel.Name = "ethProtocolConfigPanel";
            // 
            // comGB
            // 
            this.comGB.Controls.Add(this.comProtocolConfigPanel);
            resources.ApplyResources(this.comGB, "comGB");
            this.comGB.Name = "comGB";
            this.comGB.TabStop = false;
            // 
            // comProtocolConfigPanel
            // 
            resources.ApplyResources(this.comProtocolConfigPanel, "comProtocolConfigPanel");
            this.comProtocolConfigPanel.Name = "comProtocolConfigPanel";
            // 
            // UpdateCI710SlaveDevicePageForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.resetBtn);
            this.Controls.Add(this.saveBtn);
            this.Controls.Add(this.comGB);
            this.Controls.Add(this.ethGB);
            this.Controls.Add(this.topPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "UpdateCI710SlaveDevicePageForm";
            this.ShowInTaskbar = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.UpdateCI710SlaveDevicePageForm_FormClosing);
            this.Load += new System.EventHandler(this.UpdateCI710SlaveDevicePageForm_Load);
            this.ethGB.ResumeLayout(false);
            this.comGB.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
        #endregion

        #region 成员变量
        /// <summary>
        /// 此页面设计器 
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 屏蔽事件
        /// </summary>
        private bool ShieldEvent;

        /// <summary>
        /// ETH配置数据设置面板
        /// </summary>
        private PelmeDor.P700.GUI.CI710.ETHProtocolConfigPanel ethProtocolConfigPanel;

        /// <summary>
        /// COM配置数据设置面板
        /// </summary>
        private PelmeDor.P700.GUI.CI710.COMProtocolConfigPanel comProtocolConfigPanel;

        /// <summary>
        /// 保存按钮
        /// </summary>
        private System.Windows.Forms.Button saveBtn;

        /// <summary>
        /// 重置按钮
        /// </summary>
        private System.Windows.Forms.Button resetBtn;

        /// <summary>
        /// 顶部面板
        /// </summary>
        private System.Windows.Forms.Panel topPanel;

        /// <summary>
        /// ETH配置分组框
        /// </summary>
        private System.Windows.Forms.GroupBox ethGB;

        /// <summary>
        /// COM配置分组框
        /// </summary>
        private System.Windows.Forms.GroupBox comGB;

        /// <summary>
        /// 日志记录器
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();
        #endregion
    }
}
