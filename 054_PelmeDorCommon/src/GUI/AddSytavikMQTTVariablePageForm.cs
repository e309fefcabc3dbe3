/*
 * A modal form that hosts an injected variable-editing control and adds the variable it produces
 * to the group whose "Id" is read from the form's Tag. On Load it docks the control into
 * markPanel, asks the server how many variables the group holds, and disables OK if that count
 * exceeds MAX_VARIABLE, then pushes itself onto GUIStack. The OK handler repeats the count check,
 * validates the input through PageControl.CheckVariable, and sends the add request on a background
 * thread. When that request returns, the form is closed on the UI thread, and FormClosing pops the
 * stack and releases the injected references.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;
using TorvoLin;

namespace PelmeDor.Common.GUI
{
    [AppUI(Name = "AddSytavikMQTTVariablePageForm", Type = typeof(AddSytavikMQTTVariablePageForm))]
    public class AddSytavikMQTTVariablePageForm : Form, IAppUI, IAppUIRender, IAppUICloser
    {
        #region 私有变量
        private static Logger log = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Set while an OK click is being handled so that repeated clicks are ignored; it stays
        /// true once the add thread has started, because the form is about to close.
        /// </summary>
        private bool ShieldEvent = false;   //事件屏蔽标志
        #endregion

        #region 公开变量
        /// <summary>
        /// Filled from the add request's success result on the background thread; it remains null
        /// if the add fails, returns a non-string, or the dialog is cancelled.
        /// </summary>
        public string NewVariableId;
        #endregion

        #region 应用树
        [AppResource]
        public IEventServerClient ServerClient;
        [AppResource("GUIStack")]
        public IGUIStack GUIStack;
        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;
        [AppResource("UpdateSytavikMQTTVariablePageControl")]
        public UpdateSytavikMQTTVariablePageControl PageControl;
        #endregion

        #region 接口方法
        public void RenderUI()
        {
            // Only a JToken Tag carrying the group "Id" gets the editing control and the count
            // check; any other Tag still reaches the push below.
            if (this.Tag is JToken sytavikMQTTDriverVariableGroupJToken)
            {
                string sytavikMQTTDriverVariableGroupId = sytavikMQTTDriverVariableGroupJToken.Value<string>("Id");
                PageControl.Dock = DockStyle.Fill;
                markPanel.Controls.Add(PageControl);

                //数据库模块判断最大变量数
                log.Debug("调用数据库模块获取MQTT变量的数量");
                int count = 0;
                ServerClient.CreateRequest("/MQTT/Sytavik/GetVariableCount", sytavikMQTTDriverVariableGroupId)
                   .Success(countObject =>
                   {
                       log.Debug("数据库模块成功获取MQTT变量的数量");
                       count = (int)countObject;
                   })
                   .Error(ex =>
                   {
                       log.Error(ex, "数据库模块未能成功获取MQTT变量的数量");
                   })
                   .Request();

                // The comparison is strict, so a group holding exactly MAX_VARIABLE variables
                // keeps OK enabled; a failed count request leaves count at 0 and also leaves OK
                // enabled.
                if (count > MQTTConstantClass.MAX_VARIABLE)
                {
                    okBtn.Enabled = false;
                }
            }

            // Pushed on every path, paired with the Pop in CloseUI.
            GUIStack.Push(this);
        }

        public void CloseUI()
        {
            // Runs from FormClosing: it pops the entry pushed in RenderUI and closes the hosted
            // control before dropping the references.
            GUIStack.Pop();
            ServerClient = null;
            GUIStack = null;
            LanguageHelper = null;
            PageControl.CloseUI();
            PageControl = null;
        }
        #endregion

        #region UI事件方法
        private void AddSytavikMQTTVariablePageForm_Load(object sender, EventArgs e)
        {
            RenderUI();
        }

        private void AddSytavikMQTTVariablePageForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            CloseUI();
        }

        private void cancelBtn_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void okBtn_Click(object sender, EventArgs e)
        {
            log.Debug("添加创恒MQTT变量按钮点击事件...");
            // ShieldEvent blocks a second click from starting another add while the first is still
            // pending.
            if (!ShieldEvent)
            {
                ShieldEvent = true;

                if (this.Tag is JToken sytavikMQTTDriverVariableGroupJToken)
                {
                    string sytavikMQTTDriverVariableGroupId = sytavikMQTTDriverVariableGroupJToken.Value<string>("Id");
                    string resCountError = LanguageHelper.Translate("${MQTT.GUI.Variable.CountError}");
                    string resInformation = LanguageHelper.Translate("${MQTT.MessageType.Warning}");

                    //数据库模块判断最大变量数
                    log.Debug("调用数据库模块获取MQTT变量的数量");
                    int count = 0;
                    ServerClient.CreateRequest("/MQTT/Sytavik/GetVariableCount", sytavikMQTTDriverVariableGroupId)
                       .Success(countObject =>
                       {
                           log.Debug("数据库模块成功获取MQTT变量的数量");
                           count = (int)countObject;
                       })
                       .Error(ex =>
                       {
                           log.Error(ex, "数据库模块未能成功获取MQTT变量的数量");
                       })
                       .Request();

                    // Same strict check as in RenderUI, repeated here because the count may have
                    // changed while the form was open.
                    if (count > MQTTConstantClass.MAX_VARIABLE)
                    {
                        // The translated message is expected to hold a {0} placeholder, which
                        // receives the limit.
                        string errorMessage = string.Format(resCountError, MQTTConstantClass.MAX_VARIABLE);
                        MessageBox.Show(
                             this,
                             errorMessage,
                             resInformation,
                             MessageBoxButtons.OK,
                             MessageBoxIcon.Error);
                    }
                    else
                    {
                        // A null result leaves the form open and falls through to the ShieldEvent
                        // reset, so the user can correct the input and click again.
                        JToken variableJToken = PageControl.CheckVariable();
                        if (variableJToken!=null)
                        {
                            variableJToken["ParentId"] = sytavikMQTTDriverVariableGroupId;
                            //异步任务模块异步添加创恒MQTT变量
                            log.Debug("调用异步任务模块添加创恒MQTT变量");
                            // Copied into locals because closing the form runs CloseUI, which
                            // nulls these fields, while the thread still needs them.
                            var client = ServerClient;
                            var rootGUI = GUIStack.RootGUI;
                            new Thread(() =>
                            {
                                client.CreateRequest("/Actuator/MQTT/Sytavik/AddVariable", variableJToken)
                                   .Success(variableIdObject =>
                                   {
                                       log.Debug("异步任务模块成功添加创恒MQTT变量");
                                       NewVariableId = variableIdObject as string;
                                   })
                                   .Error(ex =>
                                   {
                                       log.Error(ex, "异步任务模块未能成功添加创恒MQTT变量");
                                   })
                                   .Request();

                                // Close must run on the UI thread, so it is marshalled through the
                                // root GUI; it runs whether the add succeeded or failed.
                                rootGUI.Invoke((MethodInvoker)delegate ()
                                {
                                    Close();
                                });
                            }).Start();
                            log.Debug("事件完成");
                            // Returns without clearing ShieldEvent, so clicks made before the form
                            // closes are ignored.
                            return;
                        }
                    }
                }

                // Reached on every path that does not start the add thread: a non-JToken Tag, a
                // count over the limit, or failed validation.
                ShieldEvent = false;
            }
            log.Debug("事件完成");
        }
        #endregion

        /// <summary>
        /// 构造方法
        /// </summary>
        public AddSytavikMQTTVariablePageForm()
        {
            InitializeComponent();
        }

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

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddSytavikMQTTVariablePageForm));
            this.buttonPanel = new System.Windows.Forms.Panel();
            this.buttonTLP = new System.Windows.Forms.TableLayoutPanel();
            this.okBtn = new System.Windows.Forms.Button();
            this.cancelBtn = new System.Windows.Forms.Button();
            this.contentPanel = new System.Windows.Forms.Panel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.markPanel = new System.Windows.Forms.Panel();
            this.buttonPanel.SuspendLayout();
            this.buttonTLP.SuspendLayout();
            this.contentPanel.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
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
            this.contentPanel.Controls.Add(this.tableLayoutPanel1);
            this.contentPanel.Name = "contentPanel";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.markPanel, 1, 1);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // markPanel
            // 
            resources.ApplyResources(this.markPanel, "markPanel");
            this.markPanel.Name = "markPanel";
            // 
            // AddSytavikMQTTVariablePageForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.contentPanel);
            this.Controls.Add(this.buttonPanel);
            this.Name = "AddSytavikMQTTVariablePageForm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.AddSytavikMQTTVariablePageForm_FormClosing);
            this.Load += new System.EventHandler(this.AddSytavikMQTTVariablePageForm_Load);
            this.buttonPanel.ResumeLayout(false);
            this.buttonTLP.ResumeLayout(false);
            this.contentPanel.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion

        private Panel buttonPanel;
        private TableLayoutPanel buttonTLP;
        private Button okBtn;
        private Button cancelBtn;
        private Panel contentPanel;
        private TableLayoutPanel tableLayoutPanel1;
        private Panel markPanel;
    }
}
