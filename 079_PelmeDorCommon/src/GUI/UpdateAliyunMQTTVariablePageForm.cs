/*
 * A dialog that hosts an injected variable page control and sends the edited variable to a server
 * endpoint. On Load, RenderUI hands the form's Tag (a JToken) to the page control, docks it into
 * markPanel and pushes the form onto the GUI stack; CloseUI undoes this by closing the page,
 * popping the stack and dropping the injected references. OK validates through the page's
 * CheckVariable, sends the request on a worker thread, then closes the form through Invoke on the
 * UI thread. ShieldEvent blocks repeat OK clicks while a request is pending.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.ComponentModel;
using System.Windows.Forms;
using TorvoLin;

namespace PelmeDor.Common.GUI
{
    /**
     * 修改阿里云MQTT变量对话界面。
     */
    [AppUIAttribute(Name = "UpdateAliyunMQTTVariablePageForm", Type = typeof(UpdateAliyunMQTTVariablePageForm))]
    public class UpdateAliyunMQTTVariablePageForm : Form, IAppUI, IAppUIRender, IAppUICloser
    {
        //侦错器
        private static Logger log = LogManager.GetCurrentClassLogger();

        //服务端事件客户端
        [AppResourceAttribute]
        public Mimevan.Tools.CSS.Local.IEventServerClient? ServerClient = null;
        //图形界面栈
        [AppResourceAttribute("GUIStack")]
        public IGUIStack? GUIStack = null;
        //语言辅助模块
        [AppResourceAttribute("LanguageHelper")]
        public ILanguageHelper? LanguageHelper = null;

        //变量设置页面
        [AppResourceAttribute("UpdateAliyunMQTTVariablePageControl")]
        public UpdateAliyunMQTTVariablePageControl? PageControl = null;

        //屏蔽事件
        private bool ShieldEvent = false;

        //组件容器
        private IContainer? components = null;

        //按钮面板
        private Panel buttonPanel = null!;
        /// <summary>
        /// Buttons sit in a table layout, OK in column 1 and Cancel in column 3.
        /// </summary>
        private TableLayoutPanel buttonTLP = null!;
        private Button okBtn = null!;
        private Button cancelBtn = null!;

        //内容面板
        private Panel contentPanel = null!;
        private TableLayoutPanel contentTLP = null!;
        /// <summary>
        /// markPanel is the empty slot into which RenderUI places the page control.
        /// </summary>
        private Panel markPanel = null!;

        public UpdateAliyunMQTTVariablePageForm()
        {
            //init components
            InitializeComponent();
        }

        /**
         * 渲染图形界面。
         */
        public void RenderUI()
        {
            //获取修改参数
            JToken? variableParam = Tag as JToken;
            // When Tag is not a JToken, no page is shown, but the form is still pushed onto the
            // GUI stack.
            if (variableParam != null)
            {
                //渲染变量设置页面
                PageControl!.Tag = variableParam;
                // The page control gets the same JToken through its own Tag before its RenderUI
                // runs.
                PageControl.RenderUI();
                PageControl.Dock = DockStyle.Fill;
                markPanel.Controls.Add(PageControl);
            }

            //压入图形界面栈
            GUIStack!.Push(this);
        }

        /**
         * 关闭图形界面。
         */
        public void CloseUI()
        {
            //关闭变量设置页面
            if (PageControl != null)
            {
                // Clearing the field makes a second CloseUI skip this step; Cancel runs CloseUI
                // and then Close, whose FormClosing handler runs CloseUI again.
                PageControl.CloseUI();
                PageControl = null;
            }

            //弹出图形界面栈
            if (GUIStack != null)
            {
                // Nulling GUIStack keeps the stack to one Pop per Push, even though CloseUI can
                // run twice.
                GUIStack.Pop();
                GUIStack = null;
            }

            //释放服务端事件客户端
            ServerClient = null;
        }

        /**
         * 窗口入口事件处理方法。
         */
        private void UpdateAliyunMQTTVariablePageForm_Load(object? sender, EventArgs? e)
        {
            //渲染图形界面
            RenderUI();
        }

        /**
         * 窗口关闭事件处理方法。
         */
        private void UpdateAliyunMQTTVariablePageForm_FormClosing(object? sender, FormClosingEventArgs? e)
        {
            //关闭图形界面
            CloseUI();
        }

        /**
         * 取消按钮点击事件处理方法。
         */
        private void cancelBtn_Click(object? sender, EventArgs? e)
        {
            //关闭图形界面
            CloseUI();
            // Close raises FormClosing, which calls CloseUI again; the nulled fields make that
            // second pass do nothing to the page or the stack.
            Close();
        }

        /**
         * 确认按钮点击事件处理方法。
         */
        private void okBtn_Click(object? sender, EventArgs? e)
        {
            //记录日志
            log.Debug("修改MQTT变量按钮点击事件...");

            //判断验证状态
            if (ShieldEvent == false)
            {
                //屏蔽事件
                ShieldEvent = true;

                //获取修改指令
                JToken? updateVariableParam = Tag as JToken;
                // Tag only has to be present; the value actually sent is the one CheckVariable
                // returns.
                if (updateVariableParam != null)
                {
                    //验证数据
                    updateVariableParam = PageControl!.CheckVariable();
                    // A null from CheckVariable leaves the form open and falls through to clear
                    // ShieldEvent, so OK can be pressed again.
                    if (updateVariableParam != null)
                    {
                        //发送修改指令
                        log.Debug("调用异步任务模块修改默认MQTT变量");
                        // The request runs on a worker thread so the UI thread is not blocked.
                        // ShieldEvent stays set, since the form closes when the request ends.
                        new System.Threading.Thread(() =>
                        {
                            // Success and Error only log, so the form closes after the request
                            // whether it succeeded or failed.
                            ServerClient!.CreateRequest("/Actuator/MQTT/Default/UpdateVariable", updateVariableParam)
                                .Success((_) =>
                                {
                                    //记录日志
                                    log.Debug("异步任务模块成功修改默认MQTT变量");
                                })
                                .Error((ex) =>
                                {
                                    //记录日志
                                    log.Error(ex, "异步任务模块未能成功修改默认MQTT变量");
                                })
                                .Request();

                            //主界面执行关闭方法
                            try
                            {
                                // Close must run on the UI thread, so the worker thread marshals
                                // it through Invoke.
                                Invoke(new MethodInvoker(() => 
                                {
                                    Close();
                                }));
                            }
                            catch (InvalidOperationException)
                            {
                                // The user closed the form while the request was running.
                            }
                        }).Start();
                        // This is logged on the UI thread right after the thread starts, before
                        // the request has ended.
                        log.Debug("事件完成");
                        // Returning here skips the reset below.
                        return;
                    }
                }

                //取消屏蔽事件
                ShieldEvent = false;
            }

            //记录日志
            log.Debug("事件完成");
        }

        /**
         * 释放资源。
         */
        protected override void Dispose(bool disposing)
        {
            // Owned components are disposed only on an explicit Dispose, not from a finalizer
            // pass.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /**
         * 初始化组件。
         */
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(UpdateAliyunMQTTVariablePageForm));
            buttonPanel = new Panel();
            buttonTLP = new TableLayoutPanel();
            okBtn = new Button();
            cancelBtn = new Button();
            contentPanel = new Panel();
            contentTLP = new TableLayoutPanel();
            markPanel = new Panel();
            buttonPanel.SuspendLayout();
            buttonTLP.SuspendLayout();
            contentPanel.SuspendLayout();
            contentTLP.SuspendLayout();
            SuspendLayout();
            // 
            // buttonPanel
            // 
            resources.ApplyResources(buttonPanel, "buttonPanel");
            buttonPanel.Controls.Add(buttonTLP);
            buttonPanel.Name = "buttonPanel";
            // 
            // buttonTLP
            // 
            resources.ApplyResources(buttonTLP, "buttonTLP");
            buttonTLP.Controls.Add(okBtn, 1, 0);
            buttonTLP.Controls.Add(cancelBtn, 3, 0);
            buttonTLP.Name = "buttonTLP";
            // 
            // okBtn
            // 
            resources.ApplyResources(okBtn, "okBtn");
            okBtn.Name = "okBtn";
            okBtn.UseVisualStyleBackColor = true;
            okBtn.Click += new EventHandler(okBtn_Click);
            // 
            // cancelBtn
            // 
            resources.ApplyResources(cancelBtn, "cancelBtn");
            cancelBtn.Name = "cancelBtn";
            cancelBtn.UseVisualStyleBackColor = true;
            cancelBtn.Click += new EventHandler(cancelBtn_Click);
            // 
            // contentPanel
            // 
            resources.ApplyResources(contentPanel, "contentPanel");
            contentPanel.Controls.Add(contentTLP);
            contentPanel.Name = "contentPanel";
            // 
            // contentTLP
            // 
            resources.ApplyResources(contentTLP, "contentTLP");
            contentTLP.Controls.Add(markPanel, 1, 1);
            contentTLP.Name = "contentTLP";
            // 
            // markPanel
            // 
            resources.ApplyResources(markPanel, "markPanel");
            markPanel.Name = "markPanel";
            // 
            // UpdateAliyunMQTTVariablePageForm
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Dpi;
            Controls.Add(contentPanel);
            Controls.Add(buttonPanel);
            Name = "UpdateAliyunMQTTVariablePageForm";
            FormClosing += new FormClosingEventHandler(UpdateAliyunMQTTVariablePageForm_FormClosing);
            Load += new EventHandler(UpdateAliyunMQTTVariablePageForm_Load);
            buttonPanel.ResumeLayout(false);
            buttonTLP.ResumeLayout(false);
            contentPanel.ResumeLayout(false);
            contentTLP.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
