/*
 * Dialog for adding a CM710 slave device. On load it puts the device JToken from Tag into an
 * injected page control and fills an ETH protocol panel from that JToken's ETHList. On save it
 * validates both, writes the results back into the same JToken and posts it to the business module
 * on a worker thread, which hands the outcome back to the UI thread. RenderUI pushes the form onto
 * the GUI stack, and CloseUI, reached from FormClosing, pops it and releases the injected modules
 * and both child UIs. ShieldEvent blocks saveBtn_Click while rendering and while a save is in
 * progress.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using System;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;
using TorvoLin;
using TorvoLin.Common.TATK;
using NLog;

namespace PelmeDor.P700.GUI
{
    /// <summary>
    /// 添加CM710型号的从站设备界面
    /// </summary>
    [AppUI(Name = "AddCM710SlaveDevicePageForm", Type = typeof(AddCM710SlaveDevicePageForm))]
    public class AddCM710SlaveDevicePageForm : Form, IAppUI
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
        [AppResource("CM710SlaveDevicePageControl")]
        public CM710SlaveDevicePageControl PageControl;
        #endregion

        #region IoC构造函数注入属性

        /// <summary>
        /// ETH配置数据设置面板
        /// </summary>
        [AppInjection]
        public PelmeDor.P700.GUI.CM710.ETHProtocolConfigPanel ETHConfigPanel => ethProtocolConfigPanel;

        #endregion

        #region IAppUI接口实现

        /// <summary>
        /// 绘制UI界面
        /// </summary>
        public void RenderUI()
        {
            // While this flag is set, saveBtn_Click ignores clicks, so a save cannot start before
            // the controls are filled.
            ShieldEvent = true;
            // The caller must set Tag before the form loads; with no JToken there, both child UIs
            // stay unfilled but the form is still pushed onto the GUI stack.
            JToken slaveDeviceJToken = this.Tag as JToken;
            if (slaveDeviceJToken != null)
            {
                PageControl.Tag = slaveDeviceJToken;
                PageControl.Dock = DockStyle.Fill;
                // The injected page control is docked into topPanel at render time, not in
                // InitializeComponent, and gets the same device JToken as its Tag.
                topPanel.Controls.Add(PageControl);

                bool redundance = slaveDeviceJToken.Value<bool>("Redundance");
                // Redundancy is assigned before the panel's RenderUI call, so the value is already
                // set when that call runs.
                ethProtocolConfigPanel.Redundancy = redundance;

                // The ETH list is read from the JToken itself, not fetched from a server; a
                // missing or non-array ETHList leaves the panel's Tag null.
                JArray ethJArray = slaveDeviceJToken["ETHList"] as JArray;
                ethProtocolConfigPanel.Tag = ethJArray;
                ethProtocolConfigPanel.RenderUI();
            }
            ShieldEvent = false;

            // Pushed after rendering and popped by CloseUI, so each RenderUI is paired with one
            // CloseUI.
            GUIStack.Push(this);
        }

        /// <summary>
        /// Close all UI.
        /// </summary>
        public void CloseUI()
        {
            //从GUI界面堆栈中弹出这个GUI界面
            if (GUIStack != null)
            {
                GUIStack.Pop();
                // Nulling the field makes a repeated CloseUI skip the Pop, and the save worker,
                // which reads GUIStack, sees null once the form has closed.
                GUIStack = null;
            }

            LanguageHelper = null;
            ServerClient = null;

            // The null-conditional calls allow for a page control that was never injected.
            PageControl?.CloseUI();
            ethProtocolConfigPanel?.CloseUI();
        }
        #endregion

        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        public AddCM710SlaveDevicePageForm()
        {
            ShieldEvent = true;

            InitializeComponent();

            ShieldEvent = false;
        }
        #endregion

        #region 检查用户输入
        /// <summary>
        /// Check user's input.
        /// если возвращает null, Проверка не удалась
        /// </summary>
        private JToken Check()
        {
            log.Debug("检查用户的输入是否正确...");

            JToken deviceJToken = null;
            JArray ethJArray = null;
            bool result = false;

            JToken pageControlCheckResult = null;
            // The && short-circuits, so CheckETHList runs only when CheckDevice passed, and the
            // first failed check makes the method return null.
            if (PageControl.CheckDevice(out pageControlCheckResult)
                && ethProtocolConfigPanel.CheckETHList(out ethJArray))
            {
                // The validated values are written into the Tag JToken in place, so they remain in
                // it even when the add request later fails and the form stays open.
                deviceJToken = this.Tag as JToken;
                if (deviceJToken != null)
                {
                    //将检查之后得到的值设置到jToken中
                    deviceJToken["Name"] = pageControlCheckResult["Name"];
                    // Only these seven keys are copied from the page control's result; any other
                    // key in that result is ignored.
                    deviceJToken["PositionId"] = pageControlCheckResult["PositionId"];
                    deviceJToken["PositionName"] = pageControlCheckResult["PositionName"];
                    deviceJToken["Protocol"] = pageControlCheckResult["Protocol"];
                    deviceJToken["ScanRate"] = pageControlCheckResult["ScanRate"];
                    deviceJToken["TCPTimeout"] = pageControlCheckResult["TCPTimeout"];
                    deviceJToken["AddrType"] = pageControlCheckResult["AddrType"];

                    // The array from CheckETHList replaces whatever ETHList the JToken held
                    // before.
                    deviceJToken["ETHList"] = ethJArray;

                    result = true;
                }
            }

            log.Debug("检查完成");

            // Null tells saveBtn_Click that validation failed; a Tag that is not a JToken also
            // yields null even after every check passed.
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
        private void AddCM710SlaveDevicePageForm_Load(object sender, EventArgs e)
        {
            // Because rendering runs on Load, Tag must already hold the device JToken when the
            // form is shown.
            RenderUI();
        }

        /// <summary>
        /// 当界面按下了关闭按钮后触发
        /// </summary>
        /// <param name="sender">发送者</param>
        /// <param name="e">参数</param>
        private void AddCM710SlaveDevicePageForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Every close passes through here, including the worker's Close after a successful
            // add, so the stack entry is always released.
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
            // Tag JToken stay there.
            Close();
        }

        /// <summary>
        /// 当按下了保存按钮后触发
        /// </summary>
        /// <param name="sender">发送者</param>
        /// <param name="e">参数</param>
        private void saveBtn_Click(object sender, EventArgs e)
        {
            // Re-entry guard; it stays set while the add runs and is released only when the check
            // or the add fails.
            if (!ShieldEvent)
            {
                ShieldEvent = true;
                // Check returns the Tag JToken itself, updated in place, or null when validation
                // failed.
                JToken deviceJToken = Check();
                //如果用户输入校验通过
                if (deviceJToken != null)
                {
                    log.Debug("调用业务模块修改从站设备");
                    //向事务处理模块发送新建从站设备的请求
                    new Thread(() =>
                    {
                        // The business module returns no device id when the add failed.
                        bool added = false;
                        // The added flag is read right after Request returns, so this code depends
                        // on the Success or Error callback having run by then.
                        ServerClient
                        .CreateRequest("/Business/Slave/AddDevice", deviceJToken)
                        .Success(deviceId =>
                        {
                            // A null device id counts as failure even on the success path; for
                            // example, Success(null) leaves added false, so the message is shown
                            // and the form stays open.
                            added = deviceId != null;
                            log.Debug("业务模块成功修改从站设备");
                        }).Error(ex =>
                        {
                            log.Error(ex, "业务模块未能成功修改从站设备");
                        }).Request();

                        // Marshalled to the UI thread because this lambda runs on a worker thread,
                        // unless the form has already been closed: the form closes when the add
                        // succeeded; a failure is shown and the form stays open.
                        IGUIStack guiStack = GUIStack;
                        if (guiStack != null)
                        {
                            guiStack.RootGUI.Invoke(new MethodInvoker(() =>
                            {
                                if (added)
                                {
                                    Close();
                                }
                                else
                                {
                                    // Clearing the flag here lets the user correct the input and
                                    // click save again once the message box is dismissed.
                                    ShieldEvent = false;
                                    MessageBox.Show("添加CM710从站设备失败");
                                }
                            }));
                        }
                    }).Start();
                }
                else
                {
                    // The flag is cleared at once, so the user can edit the input and the next
                    // click is handled.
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
            // components is only non-null when designer-added parts needed a container, and only
            // then is it disposed before the base form.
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddCM710SlaveDevicePageForm));
            this.ethProtocolConfigPanel = new PelmeDor.P700.GUI.CM710.ETHProtocolConfigPanel();
            this.saveBtn = new System.Windows.Forms.Button();
            this.resetBtn = new System.Windows.Forms.Button();
            this.topPanel = new System.Windows.Forms.Panel();
            this.ethGB = new System.Windows.Forms.GroupBox();
            this.ethGB.SuspendLayout();
            this.SuspendLayout();
            // 
            // ethProtocolConfigPanel
            // 
            resources.ApplyResources(this.ethProtocolConfigPanel, "ethProtocolConfigPanel");
            this.ethProtocolConfigPanel.Name = "ethProtocolConfigPanel";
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
            resources.ApplyResources(this.topPanel, "topPanel");
            this.topPanel.Name = "topPanel";
            // 
            // ethGB
            // 
            resources.ApplyResources(this.ethGB, "ethGB");
            this.ethGB.Controls.Add(this.ethProtocolConfigPanel);
            this.ethGB.Name = "ethGB";
            this.ethGB.TabStop = false;
            // 
            // AddCM710SlaveDevicePageForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.resetBtn);
            this.Controls.Add(this.saveBtn);
            this.Controls.Add(this.ethGB);
            this.Controls.Add(this.topPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AddCM710SlaveDevicePageForm";
            this.ShowInTaskbar = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.AddCM710SlaveDevicePageForm_FormClosing);
            this.Load += new System.EventHandler(this.AddCM710SlaveDevicePageForm_Load);
            this.ethGB.ResumeLayout(false);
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
        private PelmeDor.P700.GUI.CM710.ETHProtocolConfigPanel ethProtocolConfigPanel;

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
        /// 日志记录器
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();
        #endregion
    }
}
