/*
 * Supplies a fixed integer code for one MQTT module, and the WinForms screens that add and edit
 * that module's MQTT protocol settings, all carried as Newtonsoft JSON tokens. A tree node opens
 * the edit form with its own JToken as Tag. Each form finds or fetches a protocol token and hands
 * it to the shared page control. The control fills its fields from that token, then validates them
 * into a deep-cloned token that the form sends to a server-client route. Callers must set a form's
 * Tag before showing it: Load runs RenderUI, which reads Tag and pushes the form onto the GUI
 * stack, and FormClosing runs CloseUI, which pops it.
 */
using System;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.UI.Local;
using TorvoLin;
using TorvoLin.Common.TATK;

namespace PelmeDor.Common
{
    /// <summary>
    /// 中国移动MQTT模块
    /// </summary>
    public static class MQTTOneNetModule
    {
        /// <summary>
        /// 获取中国移动MQTT模块的HashCode
        /// </summary>
        /// <returns>中国移动MQTT模块的HashCode</returns>
        public static int GetCode()
        {
            // string.GetHashCode is not guaranteed to give the same number across processes or
            // runtimes, so compare this code only within the running application and do not store
            // it.
            return "MQTTOneNet".GetHashCode();
        }
    }
}


namespace PelmeDor.Common.GUI
{
    // 中国移动MQTT节点
    [AppUI(Name = "OneNetMQTTTreeNode", Type = typeof(OneNetMQTTTreeNode))]
    public class OneNetMQTTTreeNode : DefaultMQTTTreeNode
    {
        /// <summary>
        /// Double-click and the node menu's edit entry both lead to ShowEditMQTT, so the two stay
        /// in step.
        /// </summary>
        public override void OnDoubleClick()
        {
            ShowEditMQTT();
        }

        #region 节点菜单
        protected override void OnEditMQTT()
        {
            ShowEditMQTT();
        }
        #endregion

        //------------------------------------------------------------------------
        //
        public OneNetMQTTTreeNode()
        {
            // 获取GUI名称
            string GUIName = TATKConfiguration.LanguageHelper.Translate("${MQTT.OneNet.GUI.Name}");

            // 初始化
            ExpandImageKey = "OneNetMQTT";
            // All four image keys share one name, so the node's icon stays the same whether it is
            // expanded, collapsed or selected.
            CollapseImageKey = "OneNetMQTT";
            ImageKey = "OneNetMQTT";
            SelectedImageKey = "OneNetMQTT";
            Name = "OneNetMQTTNode";
            Text = GUIName;
        }

        /// <summary>
        /// Opens the edit form for the JToken held in Tag; a node without a JToken Tag does
        /// nothing. The form comes from the app session rather than being constructed here, and is
        /// shown modally over whatever form is on top of the GUI stack.
        /// </summary>
        private void ShowEditMQTT()
        {
            // 获取该节点中包含的JToken
            JToken mqttJToken = Tag as JToken;
            if (mqttJToken == null)
                return;

            // 设置要编辑的中国移动MQTT参数
            UpdateOneNetMQTTProtocolPageForm updateProtocolForm = AppSession.GetAppBean("UpdateOneNetMQTTProtocolPageForm").GetValue<UpdateOneNetMQTTProtocolPageForm>();
            // Tag must be set before ShowDialog, because the form's Load handler reads it to find
            // the entry's Id.
            updateProtocolForm.Tag = mqttJToken;
            updateProtocolForm.ShowDialog(GUIStack.Peek());
        }
    }

    // 添加中国移动MQTT协议页面
    [AppUI(Name = "AddOneNetMQTTPageForm", Type = typeof(AddOneNetMQTTPageForm))]
    public class AddOneNetMQTTPageForm : Form, IAppUI, IAppUIRender, IAppUICloser
    {
        /// <summary>
        /// Filled by the AppResource attribute; the add request goes through this client.
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;
        [AppResource("GUIStack")]
        public IGUIStack GUIStack;
        /// <summary>
        /// Injected page control; CloseUI drops this reference after closing it.
        /// </summary>
        [AppResource("UpdateOneNetMQTTProtocolPageControl")]
        public UpdateOneNetMQTTProtocolPageControl PageControl;

        //---------------------------------------------------------------------
        //
        private bool ShieldEvent;

        /// <summary>
        /// Expects Tag to be a connection token whose "Protocol" child holds the protocol fields;
        /// that child, not a copy, becomes the page control's Tag. The form is pushed onto the GUI
        /// stack whenever Tag is a JToken, even if "Protocol" is missing and no fields are shown.
        /// </summary>
        public void RenderUI()
        {
            // 获取JToken
            JToken mqttJToken = Tag as JToken;
            if (mqttJToken == null)
                return;

            // 生成Content
            JToken contentJToken = mqttJToken["Protocol"];
            if (contentJToken != null)
            {
                // Tag is set before RenderUI because the control reads it to fill its fields.
                PageControl.Tag = contentJToken;
                PageControl.RenderUI();
                PageControl.Dock = DockStyle.Fill;
                markPanel.Controls.Add(PageControl);
            }

            // 压入堆栈
            GUIStack.Push(this);
        }

        /// <summary>
        /// Runs from FormClosing. Each reference is cleared after use, so a second call skips the
        /// control and the stack and does not pop twice.
        /// </summary>
        public void CloseUI()
        {
            // 关闭控件
            if (PageControl != null)
            {
                PageControl.CloseUI();
                PageControl = null;
            }

            // 弹出堆栈
            if (GUIStack != null)
            {
                GUIStack.Pop();
                GUIStack = null;
            }

            // 释放资源
            ServerClient = null;
        }

        private void AddOneNetMQTTPageForm_Load(object sender, EventArgs e)
        {
            RenderUI();
        }

        private void AddOneNetMQTTPageForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            CloseUI();
        }

        private void cancelBtn_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// ShieldEvent is true for the whole body, so a nested call arriving meanwhile only logs.
        /// The flow reads Tag, validates through the page control, replaces "Protocol", and sends
        /// the add request. The dialog closes only when a non-empty id comes back; every failure
        /// leaves it open.
        /// </summary>
        private void okBtn_Click(object sender, EventArgs e)
        {
            log.Debug("添加中国移动MQTT协议按钮点击事件...");
            if (!ShieldEvent)
            {
                // 屏蔽事件
                ShieldEvent = true;

                        // 获取中国移动MQTT参数
                        JToken connectionJToken = Tag as JToken;
                        // Without a connection token there is nothing to add; the handler falls
                        // through silently.
                        if (connectionJToken == null)
                        {
                            
                        }
                        else
                        {
                            // 校验用户的输入
                            JToken mqttProtocolJToken = PageControl.CheckProtocol();
                            // CheckProtocol has already shown its own error message when it
                            // returns null. On success the new token replaces the "Protocol" child
                            // of Tag in place, so the form's Tag keeps the edited values even if
                            // the add request then fails.
                            if (mqttProtocolJToken == null)
                            {
                                // 数据不完整
                            }
                            else
                            {
                                // 修改协议
                                connectionJToken["Protocol"] = mqttProtocolJToken;

                                // 添加中国移动MQTT
                                log.Debug("调用业务模块添加中国移动MQTT");
                                // mqttId is read after Request() returns. It stays null unless
                                // Success ran, and the as-string cast also leaves it null when the
                                // result is not a string.
                                string mqttId = null;
                                ServerClient.CreateRequest("/Business/MQTT/AddMQTT", connectionJToken)
                                    .Success((mqttIdObject) =>
                                    {
                                        log.Debug("业务模块成功添加中国移动MQTT");
                                        mqttId = mqttIdObject as string;
                                    })
                                    .Error((ex) =>
                                    {
                                        log.Error(ex, "业务模块未能成功添加中国移动MQTT");
                                    })
                                    .Request();

                                // 检查是否成功添加中国移动MQTT
                                if (string.IsNullOrEmpty(mqttId))
                                {
                                    // The failure is only logged; the user sees no message and the
                                    // dialog stays open for another try.
                                    log.Error("无法添加中国移动MQTT");
                                }
                                else
                                {
                                    // 关闭窗口
                                    Close();
                                }
                            }
                        }

                // 解除事件
                ShieldEvent = false;
            }
            log.Debug("事件完成");
        }

        /// <summary>
        /// InitializeComponent never assigns it, so Dispose only reaches base.Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds a button strip with OK in column 1 and Cancel in column 3, and a content area
        /// whose layout panel holds markPanel at cell (1,1). Sizes, text and docking come from the
        /// resource file. Load is wired to RenderUI and FormClosing to CloseUI.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddOneNetMQTTPageForm));
            this.buttonPanel = new System.Windows.Forms.Panel();
            this.buttonTLP = new System.Windows.Forms.TableLayoutPanel();
            this.okBtn = new System.Windows.Forms.Button();
            this.cancelBtn = new System.Windows.Forms.Button();
            this.contentPanel = new System.Windows.Forms.Panel();
            this.contentTLP = new System.Windows.Forms.TableLayoutPanel();
            this.markPanel = new System.Windows.Forms.Panel();
            this.buttonPanel.SuspendLayout();
            this.buttonTLP.SuspendLayout();
            this.contentPanel.SuspendLayout();
            this.contentTLP.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonPanel
            // 
            resources.ApplyResources(this.buttonPanel, "buttonPanel");
            this.buttonPanel.Controls.Add(this.buttonTLP);
            this.buttonPanel.Name = "buttonPanel";
            // 
            // buttonTLP
            // 
            resources.ApplyResources(this.buttonTLP, "buttonTLP");
            this.buttonTLP.Controls.Add(this.okBtn, 1, 0);
            this.buttonTLP.Controls.Add(this.cancelBtn, 3, 0);
            this.buttonTLP.Name = "buttonTLP";
            // 
            // okBtn
            // 
            resources.ApplyResources(this.okBtn, "okBtn");
            this.okBtn.Name = "okBtn";
            this.okBtn.UseVisualStyleBackColor = true;
            this.okBtn.Click += new System.EventHandler(this.okBtn_Click);
            // 
            // cancelBtn
            // 
            resources.ApplyResources(this.cancelBtn, "cancelBtn");
            this.cancelBtn.Name = "cancelBtn";
            this.cancelBtn.UseVisualStyleBackColor = true;
            this.cancelBtn.Click += new System.EventHandler(this.cancelBtn_Click);
            // 
            // contentPanel
            // 
            resources.ApplyResources(this.contentPanel, "contentPanel");
            this.contentPanel.Controls.Add(this.contentTLP);
            this.contentPanel.Name = "contentPanel";
            // 
            // contentTLP
            // 
            resources.ApplyResources(this.contentTLP, "contentTLP");
            this.contentTLP.Controls.Add(this.markPanel, 1, 1);
            this.contentTLP.Name = "contentTLP";
            // 
            // markPanel
            // 
            resources.ApplyResources(this.markPanel, "markPanel");
            this.markPanel.Name = "markPanel";
            // 
            // AddOneNetMQTTPageForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.contentPanel);
            this.Controls.Add(this.buttonPanel);
            this.Name = "AddOneNetMQTTPageForm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.AddOneNetMQTTPageForm_FormClosing);
            this.Load += new System.EventHandler(this.AddOneNetMQTTPageForm_Load);
            this.buttonPanel.ResumeLayout(false);
            this.buttonTLP.ResumeLayout(false);
            this.contentPanel.ResumeLayout(false);
            this.contentTLP.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Panel buttonPanel;
        private System.Windows.Forms.TableLayoutPanel buttonTLP;
        private System.Windows.Forms.Button okBtn;
        private System.Windows.Forms.Button cancelBtn;
        private System.Windows.Forms.Panel contentPanel;
        private System.Windows.Forms.TableLayoutPanel contentTLP;
        /// <summary>
        /// Host panel; RenderUI adds the page control here, docked to fill it.
        /// </summary>
        private System.Windows.Forms.Panel markPanel;

        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        public AddOneNetMQTTPageForm()
        {
            InitializeComponent();
        }
    }

    // 修改中国移动MQTT协议页面
    [AppUI(Name = "UpdateOneNetMQTTProtocolPageControl", Type = typeof(UpdateOneNetMQTTProtocolPageControl))]
    public class UpdateOneNetMQTTProtocolPageControl : UserControl, IAppUI, IAppUIRender, IAppUICloser
    {
        /// <summary>
        /// Turns "${...}" keys into display text for the error messages.
        /// </summary>
        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;
        /// <summary>
        /// Used only to find the owner window for error message boxes.
        /// </summary>
        [AppResource("GUIStack")]
        public IGUIStack GUIStack;

        //---------------------------------------------------------------------
        //
        private string ErrorText;
        /// <summary>
        /// These texts are filled by RenderUI, so CheckProtocol's messages depend on RenderUI
        /// having run first.
        /// </summary>
        private string KeepAliveNULLText;
        private string MinUpDataTimeoutNULLText;
        private string MaxUpDataTimeoutNULLText;
        private string ProductKeyNULLText;
        private string DeviceNameNULLText;
        private string DeviceSecretNULLText;
        private string ExpireTimeNULLText;

        /// <summary>
        /// Fills the fields from the protocol token in Tag; with no JToken Tag it returns before
        /// even loading the message texts. Each key is read as a string, so numeric JSON values
        /// show as their digits and missing keys give null, which leaves a field empty.
        /// </summary>
        public void RenderUI()
        {
            // 获取JToken
            JToken protocolJToken = Tag as JToken;
            if (protocolJToken == null)
                return;

            // 获取文本
            ErrorText = LanguageHelper.Translate("${MQTT.OneNet.MessageType.Error}");
            KeepAliveNULLText = LanguageHelper.Translate("${MQTT.OneNet.GUI.KeepAliveNULL}");
            MinUpDataTimeoutNULLText = LanguageHelper.Translate("${MQTT.OneNet.GUI.MinUpDataTimeoutNULL}");
            MaxUpDataTimeoutNULLText = LanguageHelper.Translate("${MQTT.OneNet.GUI.MaxUpDataTimeoutNULL}");
            DeviceNameNULLText = LanguageHelper.Translate("${MQTT.OneNet.GUI.DeviceNameNULL}");
            ProductKeyNULLText = LanguageHelper.Translate("${MQTT.OneNet.GUI.ProductKeyNULL}");
            DeviceSecretNULLText = LanguageHelper.Translate("${MQTT.OneNet.GUI.DeviceSecretNULL}");
            // The expiry message uses the ExpireTimeError key and is shown when the chosen time is
            // in the past.
            ExpireTimeNULLText = LanguageHelper.Translate("${MQTT.OneNet.GUI.ExpireTimeError}");

            // 读配置
            string keepAlive = protocolJToken.Value<string>("KeepAlive");
            string upDataMinTimeout = protocolJToken.Value<string>("UpDataMinTimeout");
            string upDataMaxTimeout = protocolJToken.Value<string>("UpDataMaxTimeout");
            string deviceName = protocolJToken.Value<string>("DeviceName");
            string productKey = protocolJToken.Value<string>("ProductKey");
            string deviceSecret = protocolJToken.Value<string>("DeviceSecret");
            string expireTime = protocolJToken.Value<string>("ExpireTime");

            keepAliveTB.Text = keepAlive;
            minUpDataTimeoutTB.Text = upDataMinTimeout;
            maxUpDataTimeoutTB.Text = upDataMaxTimeout;
            deviceNameTB.Text = deviceName;
            productKeyTB.Text = productKey;
            deviceSecretTB.Text = deviceSecret;
            // Assigning Text makes the picker parse the string into its Value, which CheckProtocol
            // reads back.
            expireTimeDTP.Text = expireTime;
        }

        /// <summary>
        /// Clears the injected references; called from the enclosing form's CloseUI.
        /// </summary>
        public void CloseUI()
        {
            LanguageHelper = null;
            GUIStack = null;
        }

        /// <summary>
        /// Returns a new protocol token built from the fields, or null. Null comes back without a
        /// message when Tag is not a JToken. Otherwise only the first failing check shows a
        /// message, tested in order. Keep-alive and the minimum and maximum timeouts must parse as
        /// int after trimming (" 60 " gives 60; "", "6.5" or "abc" fail). Device name, product key
        /// and secret must be non-empty after trimming, and the expiry must not be earlier than
        /// now.
        /// </summary>
        public JToken CheckProtocol()
        {
            log.Debug("检查用户的输入是否正确...");
            // Stays null on every failure path, so callers can test the result alone.
            JToken protocolJToken = null;

            // 获取JToken
            JToken srcProtocolJToken = Tag as JToken;
            if (srcProtocolJToken == null)
            {
                // 不符合条件
            } 
            else
            {
                // 获取配置
                string keepAlive = keepAliveTB.Text.Trim();
                string upDataMinTimeout = minUpDataTimeoutTB.Text.Trim();
                string upDataMaxTimeout = maxUpDataTimeoutTB.Text.Trim();
                string deviceName = deviceNameTB.Text.Trim();
                string productKey = productKeyTB.Text.Trim();
                string deviceSecret = deviceSecretTB.Text.Trim();
                // The picker's Value carries both date and time, and that full value is compared
                // and saved.
                DateTime expireTime = expireTimeDTP.Value;

                // 校验
                if (!int.TryParse(keepAlive, out int maxKeepAlive))
                {
                    ShowMessageBox(KeepAliveNULLText);
                }
                else if (!int.TryParse(upDataMinTimeout, out int minSegment))
                {
                    ShowMessageBox(MinUpDataTimeoutNULLText);
                }
                else if (!int.TryParse(upDataMaxTimeout, out int maxFrequency))
                {
                    ShowMessageBox(MaxUpDataTimeoutNULLText);
                }
                else if (string.IsNullOrEmpty(deviceName))
                {
                    ShowMessageBox(DeviceNameNULLText);
                }
                else if (string.IsNullOrEmpty(productKey))
                {
                    ShowMessageBox(ProductKeyNULLText);
                }
                else if (string.IsNullOrEmpty(deviceSecret))
                {
                    ShowMessageBox(DeviceSecretNULLText);
                }
                else
                {
                    DateTime nowTime = DateTime.Now;
                    // Compared with the local clock; a time equal to now passes, and only a
                    // strictly earlier one fails.
                    if (expireTime < nowTime)
                    {
                        ShowMessageBox(ExpireTimeNULLText);
                    }
                    else
                    {
                        // The format is year-month-day with a 24-hour clock and whole seconds;
                        // fractions of a second are dropped.
                        string expireTimeString = expireTime.ToString("yyyy-MM-dd HH:mm:ss");
                        // 创建Data
                        protocolJToken = srcProtocolJToken.DeepClone();

                        // 输入的时间转为Int32后加入
                        protocolJToken["KeepAlive"] = maxKeepAlive;
                        // The three numbers go in as JSON integers even though RenderUI read them
                        // as strings. The work is done on a DeepClone, so the source token in Tag
                        // is untouched and any keys not written here keep their values.
                        protocolJToken["UpDataMinTimeout"] = minSegment;
                        protocolJToken["UpDataMaxTimeout"] = maxFrequency;
                        protocolJToken["DeviceName"] = deviceName;
                        protocolJToken["ProductKey"] = productKey;
                        protocolJToken["DeviceSecret"] = deviceSecret;
                        protocolJToken["ExpireTime"] = expireTimeString;
                    }
                }
            }
            log.Debug("检查完成");
            return protocolJToken;
        }

        /// <summary>
        /// The owner is the form on top of the GUI stack, which is the enclosing form, since it
        /// pushed itself in RenderUI; the title is the translated error caption.
        /// </summary>
        private void ShowMessageBox(string param)
        {
            MessageBox.Show(GUIStack.Peek(), param, ErrorText, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
        #region 窗口控件
        private System.Windows.Forms.Label keepAliveLB;
        private System.Windows.Forms.Label minUpDataTimeoutLB;
        private System.Windows.Forms.Label maxUpDataTimeoutLB;
        private System.Windows.Forms.Label minUpDataTimeoutUnitLB;
        private System.Windows.Forms.Label maxUpDataTimeoutUnitLB;
        private System.Windows.Forms.GroupBox upDataTimeoutGB;
        private System.Windows.Forms.GroupBox connectionProtocolGB;
        private System.Windows.Forms.IntegerBox keepAliveTB;
        private IntegerBox minUpDataTimeoutTB;
        private IntegerBox maxUpDataTimeoutTB;
        private System.Windows.Forms.Label keepAliveUnitLB;
        private System.Windows.Forms.Label deviceNameLB;
        private System.Windows.Forms.TextBox deviceNameTB;
        private System.Windows.Forms.Label productKeyLB;
        private System.Windows.Forms.TextBox productKeyTB;
        private System.Windows.Forms.Label deviceSecretLB;
        private System.Windows.Forms.Label expireTimeLB;
        private System.Windows.Forms.TextBox deviceSecretTB;
        /// <summary>
        /// Set to a custom format with up-down spin buttons in InitializeComponent; its Value
        /// becomes ExpireTime.
        /// </summary>
        private System.Windows.Forms.DateTimePicker expireTimeDTP;
        #endregion

        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Puts the minimum and maximum timeout boxes and their labels in one group box, and the
        /// device name, product key, secret and expiry picker in another. The keep-alive box and
        /// its labels sit straight on the control; layout and text come from resources.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UpdateOneNetMQTTProtocolPageControl));
            this.keepAliveLB = new System.Windows.Forms.Label();
            this.minUpDataTimeoutLB = new System.Windows.Forms.Label();
            this.maxUpDataTimeoutLB = new System.Windows.Forms.Label();
            this.minUpDataTimeoutUnitLB = new System.Windows.Forms.Label();
            this.maxUpDataTimeoutUnitLB = new System.Windows.Forms.Label();
            this.upDataTimeoutGB = new System.Windows.Forms.GroupBox();
            this.maxUpDataTimeoutTB = new System.Windows.Forms.IntegerBox();
            this.minUpDataTimeoutTB = new System.Windows.Forms.IntegerBox();
            this.connectionProtocolGB = new System.Windows.Forms.GroupBox();
            this.expireTimeDTP = new System.Windows.Forms.DateTimePicker();
            this.expireTimeLB = new System.Windows.Forms.Label();
            this.deviceSecretTB = new System.Windows.Forms.TextBox();
            this.deviceSecretLB = new System.Windows.Forms.Label();
            this.productKeyTB = new System.Windows.Forms.TextBox();
            this.productKeyLB = new System.Windows.Forms.Label();
            this.deviceNameTB = new System.Windows.Forms.TextBox();
            this.deviceNameLB = new System.Windows.Forms.Label();
            this.keepAliveTB = new System.Windows.Forms.IntegerBox();
            this.keepAliveUnitLB = new System.Windows.Forms.Label();
            this.upDataTimeoutGB.SuspendLayout();
            this.connectionProtocolGB.SuspendLayout();
            this.SuspendLayout();
            // 
            // keepAliveLB
            // 
            resources.ApplyResources(this.keepAliveLB, "keepAliveLB");
            this.keepAliveLB.Name = "keepAliveLB";
            // 
            // minUpDataTimeoutLB
            // 
            resources.ApplyResources(this.minUpDataTimeoutLB, "minUpDataTimeoutLB");
            this.minUpDataTimeoutLB.Name = "minUpDataTimeoutLB";
            // 
            // maxUpDataTimeoutLB
            // 
            resources.ApplyResources(this.maxUpDataTimeoutLB, "maxUpDataTimeoutLB");
            this.maxUpDataTimeoutLB.Name = "maxUpDataTimeoutLB";
            // 
            // minUpDataTimeoutUnitLB
            // 
            resources.ApplyResources(this.minUpDataTimeoutUnitLB, "minUpDataTimeoutUnitLB");
            this.minUpDataTimeoutUnitLB.Name = "minUpDataTimeoutUnitLB";
            // 
            // maxUpDataTimeoutUnitLB
            // 
            resources.ApplyResources(this.maxUpDataTimeoutUnitLB, "maxUpDataTimeoutUnitLB");
            this.maxUpDataTimeoutUnitLB.Name = "maxUpDataTimeoutUnitLB";
            // 
            // upDataTimeoutGB
            // 
            resources.ApplyResources(this.upDataTimeoutGB, "upDataTimeoutGB");
            this.upDataTimeoutGB.Controls.Add(this.maxUpDataTimeoutTB);
            this.upDataTimeoutGB.Controls.Add(this.minUpDataTimeoutTB);
            this.upDataTimeoutGB.Controls.Add(this.minUpDataTimeoutLB);
            this.upDataTimeoutGB.Controls.Add(this.maxUpDataTimeoutUnitLB);
            this.upDataTimeoutGB.Controls.Add(this.maxUpDataTimeoutLB);
            this.upDataTimeoutGB.Controls.Add(this.minUpDataTimeoutUnitLB);
            this.upDataTimeoutGB.Name = "upDataTimeoutGB";
            this.upDataTimeoutGB.TabStop = false;
            // 
            // maxUpDataTimeoutTB
            // 
            resources.ApplyResources(this.maxUpDataTimeoutTB, "maxUpDataTimeoutTB");
            this.maxUpDataTimeoutTB.Name = "maxUpDataTimeoutTB";
            // 
            // minUpDataTimeoutTB
            // 
            resources.ApplyResources(this.minUpDataTimeoutTB, "minUpDataTimeoutTB");
            this.minUpDataTimeoutTB.Name = "minUpDataTimeoutTB";
            // 
            // connectionProtocolGB
            // 
            resources.ApplyResources(this.connectionProtocolGB, "connectionProtocolGB");
            this.connectionProtocolGB.Controls.Add(this.expireTimeDTP);
            this.connectionProtocolGB.Controls.Add(this.expireTimeLB);
            this.connectionProtocolGB.Controls.Add(this.deviceSecretTB);
            this.connectionProtocolGB.Controls.Add(this.deviceSecretLB);
            this.connectionProtocolGB.Controls.Add(this.productKeyTB);
            this.connectionProtocolGB.Controls.Add(this.productKeyLB);
            this.connectionProtocolGB.Controls.Add(this.deviceNameTB);
            this.connectionProtocolGB.Controls.Add(this.deviceNameLB);
            this.connectionProtocolGB.Name = "connectionProtocolGB";
            this.connectionProtocolGB.TabStop = false;
            // 
            // expireTimeDTP
            // 
            resources.ApplyResources(this.expireTimeDTP, "expireTimeDTP");
            this.expireTimeDTP.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.expireTimeDTP.Name = "expireTimeDTP";
            this.expireTimeDTP.ShowUpDown = true;
            // 
            // expireTimeLB
            // 
            resources.ApplyResources(this.expireTimeLB, "expireTimeLB");
            this.expireTimeLB.Name = "expireTimeLB";
            // 
            // deviceSecretTB
            // 
            resources.ApplyResources(this.deviceSecretTB, "deviceSecretTB");
            this.deviceSecretTB.Name = "deviceSecretTB";
            // 
            // deviceSecretLB
            // 
            resources.ApplyResources(this.deviceSecretLB, "deviceSecretLB");
            this.deviceSecretLB.Name = "deviceSecretLB";
            // 
            // productKeyTB
            // 
            resources.ApplyResources(this.productKeyTB, "productKeyTB");
            this.productKeyTB.Name = "productKeyTB";
            // 
            // productKeyLB
            // 
            resources.ApplyResources(this.productKeyLB, "productKeyLB");
            this.productKeyLB.Name = "productKeyLB";
            // 
            // deviceNameTB
            // 
            resources.ApplyResources(this.deviceNameTB, "deviceNameTB");
            this.deviceNameTB.Name = "deviceNameTB";
            // 
            // deviceNameLB
            // 
            resources.ApplyResources(this.deviceNameLB, "deviceNameLB");
            this.deviceNameLB.Name = "deviceNameLB";
            // 
            // keepAliveTB
            // 
            resources.ApplyResources(this.keepAliveTB, "keepAliveTB");
            this.keepAliveTB.Name = "keepAliveTB";
            // 
            // keepAliveUnitLB
            // 
            resources.ApplyResources(this.keepAliveUnitLB, "keepAliveUnitLB");
            this.keepAliveUnitLB.Name = "keepAliveUnitLB";
            // 
            // UpdateOneNetMQTTProtocolPageControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.keepAliveUnitLB);
            this.Controls.Add(this.keepAliveTB);
            this.Controls.Add(this.connectionProtocolGB);
            this.Controls.Add(this.upDataTimeoutGB);
            this.Controls.Add(this.keepAliveLB);
            this.Name = "UpdateOneNetMQTTProtocolPageControl";
            this.upDataTimeoutGB.ResumeLayout(false);
            this.upDataTimeoutGB.PerformLayout();
            this.connectionProtocolGB.ResumeLayout(false);
            this.connectionProtocolGB.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        //---------------------------------------------------------------------
        //
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Only builds the controls; Tag and the injected resources must be set before RenderUI.
        /// </summary>
        public UpdateOneNetMQTTProtocolPageControl()
        {
            InitializeComponent();
        }
    }

    // 修改中国移动MQTT协议页面
    [AppUI(Name = "UpdateOneNetMQTTProtocolPageForm", Type = typeof(UpdateOneNetMQTTProtocolPageForm))]
    public class UpdateOneNetMQTTProtocolPageForm : Form, IAppUI, IAppUIRender, IAppUICloser
    {
        /// <summary>
        /// Filled by AppResource; used both to fetch the protocol on load and to send the update.
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;
        [AppResource("GUIStack")]
        public IGUIStack GUIStack;
        [AppResource("UpdateOneNetMQTTProtocolPageControl")]
        public UpdateOneNetMQTTProtocolPageControl PageControl;

        //---------------------------------------------------------------------
        //
        private bool ShieldEvent;

        /// <summary>
        /// Here Tag is the MQTT entry, not the protocol. Its "Id" is sent to the server, and if the
        /// request succeeds with a JToken, that protocol token becomes the page control's Tag. On
        /// failure the content area stays empty, but the form is still pushed onto the GUI stack.
        /// </summary>
        public void RenderUI()
        {
            // 获取JToken
            JToken mqttJToken = Tag as JToken;
            if (mqttJToken == null)
                return;

            // 获取JToken中的Id
            string id = mqttJToken.Value<string>("Id");

            // 从业务模块中获取中国移动MQTT协议
            log.Debug("调用业务模块获取中国移动MQTT协议");
            JToken protocolJToken = null;
            // A missing "Id" gives null, which is sent as is.
            ServerClient.CreateRequest("/Business/MQTT/OneNet/GetProtocolByParentId", id)
                .Success((protocolObject) =>
                {
                    log.Debug("业务模块成功获取中国移动MQTT协议");
                    protocolJToken = protocolObject as JToken;
                })
                .Error((ex) =>
                {
                    log.Error(ex, "业务模块未能成功获取中国移动MQTT协议");
                })
                .Request();

            // 生成Content
            if (protocolJToken != null)
            {
                PageControl.Tag = protocolJToken;
                PageControl.RenderUI();
                PageControl.Dock = DockStyle.Fill;
                markPanel.Controls.Add(PageControl);
            }

            // 压入堆栈
            GUIStack.Push(this);
        }

        /// <summary>
        /// Same teardown as the add form: close the control, pop the stack once, drop references.
        /// </summary>
        public void CloseUI()
        {
            // 关闭控件
            if (PageControl != null)
            {
                PageControl.CloseUI();
                PageControl = null;
            }

            // 弹出堆栈
            if (GUIStack != null)
            {
                GUIStack.Pop();
                GUIStack = null;
            }

            // 释放资源
            ServerClient = null;
        }

        private void UpdateOneNetMQTTProtocolPageForm_Load(object sender, EventArgs e)
        {
            RenderUI();
        }

        private void UpdateOneNetMQTTProtocolPageForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            CloseUI();
        }

        private void cancelBtn_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Tag is only checked for presence here; what is sent is the page control's validated
        /// clone of the fetched protocol, not Tag. ShieldEvent guards the body as in the add form.
        /// </summary>
        private void okBtn_Click(object sender, EventArgs e)
        {
            log.Debug("修改中国移动MQTT协议按钮点击事件...");
            if (!ShieldEvent)
            {
                // 屏蔽事件
                ShieldEvent = true;

                        // 获取中国移动MQTT协议
                        JToken mqttProtocolJToken = Tag as JToken;
                        if (mqttProtocolJToken == null)
                        {
                            
                        }
                        else
                        {
                            // 校验用户的输入
                            JToken protocolJToken = PageControl.CheckProtocol();
                            if (protocolJToken == null)
                            {
                                // 数据不完整
                            }
                            else
                            {
                                // 修改中国移动MQTT协议
                                log.Debug("调用业务模块修改中国移动MQTT协议");
                                // Close() runs once the request returns, and only if Success
                                // was called; on Error the dialog stays open with the edits.
                                bool updated = false;
                                ServerClient.CreateRequest("/Business/MQTT/OneNet/UpdateProtocol", protocolJToken)
                                    .Success((_) =>
                                    {
                                        log.Debug("业务模块成功修改中国移动MQTT协议");
                                        updated = true;
                                    })
                                    .Error((ex) =>
                                    {
                                        log.Error(ex, "业务模块未能成功修改中国移动MQTT协议");
                                    })
                                    .Request();

                                // 关闭窗口
                                if (updated)
                                {
                                    Close();
                                }
                                else
                                {
                                    // Logged only; the user gets no message and can retry or
                                    // cancel.
                                    log.Error("无法修改中国移动MQTT协议");
                                }
                            }
                        }

                // 解除事件
                ShieldEvent = false;
            }
            log.Debug("事件完成");
        }

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Same layout as the add form: OK and Cancel in columns 1 and 3 of the button strip, and
        /// markPanel in cell (1,1) of the content layout. Load and FormClosing are wired to
        /// RenderUI and CloseUI.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UpdateOneNetMQTTProtocolPageForm));
            this.buttonPanel = new System.Windows.Forms.Panel();
            this.buttonTLP = new System.Windows.Forms.TableLayoutPanel();
            this.okBtn = new System.Windows.Forms.Button();
            this.cancelBtn = new System.Windows.Forms.Button();
            this.contentPanel = new System.Windows.Forms.Panel();
            this.contentTLP = new System.Windows.Forms.TableLayoutPanel();
            this.markPanel = new System.Windows.Forms.Panel();
            this.buttonPanel.SuspendLayout();
            this.buttonTLP.SuspendLayout();
            this.contentPanel.SuspendLayout();
            this.contentTLP.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonPanel
            // 
            this.buttonPanel.Controls.Add(this.buttonTLP);
            resources.ApplyResources(this.buttonPanel, "buttonPanel");
            this.buttonPanel.Name = "buttonPanel";
            // 
            // buttonTLP
            // 
            resources.ApplyResources(this.buttonTLP, "buttonTLP");
            this.buttonTLP.Controls.Add(this.okBtn, 1, 0);
            this.buttonTLP.Controls.Add(this.cancelBtn, 3, 0);
            this.buttonTLP.Name = "buttonTLP";
            // 
            // okBtn
            // 
            resources.ApplyResources(this.okBtn, "okBtn");
            this.okBtn.Name = "okBtn";
            this.okBtn.UseVisualStyleBackColor = true;
            this.okBtn.Click += new System.EventHandler(this.okBtn_Click);
            // 
            // cancelBtn
            // 
            resources.ApplyResources(this.cancelBtn, "cancelBtn");
            this.cancelBtn.Name = "cancelBtn";
            this.cancelBtn.UseVisualStyleBackColor = true;
            this.cancelBtn.Click += new System.EventHandler(this.cancelBtn_Click);
            // 
            // contentPanel
            // 
            this.contentPanel.Controls.Add(this.contentTLP);
            resources.ApplyResources(this.contentPanel, "contentPanel");
            this.contentPanel.Name = "contentPanel";
            // 
            // contentTLP
            // 
            resources.ApplyResources(this.contentTLP, "contentTLP");
            this.contentTLP.Controls.Add(this.markPanel, 1, 1);
            this.contentTLP.Name = "contentTLP";
            // 
            // markPanel
            // 
            resources.ApplyResources(this.markPanel, "markPanel");
            this.markPanel.Name = "markPanel";
            // 
            // UpdateOneNetMQTTProtocolPageForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.contentPanel);
            this.Controls.Add(this.buttonPanel);
            this.Name = "UpdateOneNetMQTTProtocolPageForm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.UpdateOneNetMQTTProtocolPageForm_FormClosing);
            this.Load += new System.EventHandler(this.UpdateOneNetMQTTProtocolPageForm_Load);
            this.buttonPanel.ResumeLayout(false);
            this.buttonTLP.ResumeLayout(false);
            this.contentPanel.ResumeLayout(false);
            this.contentTLP.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Panel buttonPanel;
        private System.Windows.Forms.TableLayoutPanel buttonTLP;
        private System.Windows.Forms.Button okBtn;
        private System.Windows.Forms.Button cancelBtn;
        private System.Windows.Forms.Panel contentPanel;
        private System.Windows.Forms.TableLayoutPanel contentTLP;
        private System.Windows.Forms.Panel markPanel;

        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Only builds the controls; the caller sets Tag before showing the form.
        /// </summary>
        public UpdateOneNetMQTTProtocolPageForm()
        {
            InitializeComponent();
        }
    }
}
