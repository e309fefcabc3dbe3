/*
 * Shows a dialog that hosts an UpdateSiemensPLCVariablePageControl and adds a Siemens PLC variable
 * under the parent whose Id is in the form's Tag token. Load calls RenderUI, which docks the page
 * control into markPanel and pushes the form onto GUIStack. FormClosing calls CloseUI, which
 * closes the page control, pops GUIStack and clears the injected references. On OK, the page
 * control's CheckVariable result gets a ParentId and goes to a server check. Only when that check
 * returns true is the add request sent from a worker thread, which stores the new id in
 * NewVariableId and then closes the form on the root GUI's thread.
 */
using System;
using System.Windows.Forms;

using NLog;
using Newtonsoft.Json.Linq;

using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;

using TorvoLin;

namespace PelmeDor.Common.GUI
{
    [AppUI(Name = "AddSiemensPLCVariablePageForm", Type = typeof(AddSiemensPLCVariablePageForm))]
    public class AddSiemensPLCVariablePageForm : Form, IAppUI, IAppUIRender, IAppUICloser
    {
        private static Logger log = LogManager.GetCurrentClassLogger();
        #region [属性]
        [AppResource]
        public IEventServerClient ServerClient = null;
        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper = null;
        [AppResource("GUIStack")]
        public IGUIStack GUIStack = null;
        /// <summary>
        /// Provides the edit UI and CheckVariable. RenderUI docks it into markPanel, CloseUI closes
        /// it and sets it to null, and the worker thread's close callback tests it for null.
        /// </summary>
        [AppResource("UpdateSiemensPLCVariablePageControl")]
        public UpdateSiemensPLCVariablePageControl PageControl = null;

        /// <summary>
        /// Stays null unless the add request succeeds with a string result. It is written on the
        /// worker thread before the form is closed, so a caller can read it once the dialog has
        /// returned.
        /// </summary>
        public string NewVariableId = null;
        #endregion
        #region ［变量］
        /// <summary>
        /// Guards okBtn_Click against a repeated click while a click is still being handled; it is
        /// cleared again on every path except the one that starts the add thread.
        /// </summary>
        private bool ShieldEvent = false;
        #endregion

        #region ［构件］
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel buttonPanel;
        private System.Windows.Forms.TableLayoutPanel buttonTLP;
        private System.Windows.Forms.Button okBtn;
        private System.Windows.Forms.Button cancelBtn;
        private System.Windows.Forms.Panel conentPanel;
        private System.Windows.Forms.TableLayoutPanel contentTLP;
        private System.Windows.Forms.Panel markPanel;
        #endregion

        #region ［构造方法］
        public AddSiemensPLCVariablePageForm()
        {
            InitializeComponent();
        }
        #endregion

        #region [能力]
        #region [绘制用户界面]
        public void RenderUI()
        {
            // The page control is attached only when Tag holds a JToken, but the form is pushed
            // onto GUIStack in either case.
            JToken JToken = this.Tag as JToken;
            if (JToken != null)
            {
                //初始化变量修改控件
                PageControl.Dock = DockStyle.Fill;
                markPanel.Controls.Add(PageControl);
            }
            // Paired with the Pop in CloseUI.
            GUIStack.Push(this);
        }
        #endregion
        #region [释放用户界面]
        /// <summary>
        /// Because this sets ServerClient, GUIStack and PageControl to null, the OK handler's
        /// worker thread uses local copies of the first two and tests PageControl before closing.
        /// </summary>
        public void CloseUI()
        {
            PageControl.CloseUI();
            PageControl = null;

            GUIStack.Pop();
            GUIStack = null;

            LanguageHelper = null;
            ServerClient = null;
        }
        #endregion
        #endregion

        #region [事件]
        #region [事件:窗口被加载时的事件]
        private void AddSiemensPLCVariablePageForm_Load(object sender, EventArgs e)
        {
            RenderUI();
        }
        #endregion
        #region [时间:窗口关闭时的事件]
        /// <summary>
        /// Runs both for the Cancel button and for the worker thread's Close call, so cleanup
        /// happens on either path.
        /// </summary>
        private void AddSiemensPLCVariablePageForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            CloseUI();
        }
        #endregion
        #region [时间:取消按钮的点击事件]
        private void cancelBtn_Click(object sender, EventArgs e)
        {
            //关闭窗口
            Close();
        }
        #endregion
        #region [事件:确认按钮的点击事件]
        /// <summary>
        /// If CheckVariable returns null, or Tag is not a JToken, nothing is sent, no message is
        /// shown and ShieldEvent is simply reset.
        /// </summary>
        private void okBtn_Click(object sender, EventArgs e)
        {
            log.Debug("添加西门子PLC变量的按钮的点击事件...");
            //如果事件没有被屏蔽
            if (!ShieldEvent)
            {
                //屏蔽事件
                ShieldEvent = true;
                //获取数据
                JToken JToken = this.Tag as JToken;
                if (JToken != null)
                {
                    //父节点ID
                    string ParentId = JToken.Value<string>("Id");
                    //检查输入
                    JToken variableJToken = PageControl.CheckVariable();

                    if (variableJToken != null)
                    {
                        //设置上级站点id
                        variableJToken["ParentId"] = ParentId;

                        //- 调用业务模块检查是否能够添加西门子PLC变量
                        log.Debug("调用业务模块检查是否能够添加西门子PLC变量");
                        // Starts as false, so if the check request fails and only the Error
                        // callback runs, the add does not go ahead; the later test reads this value
                        // right after Request() returns.
                        bool check = false;
                        // The check payload is the page control's variable token plus the ParentId
                        // added above.
                        ServerClient.CreateRequest("/Business/PLC/Siemens/CheckAddVariable", variableJToken).
                             Success((checkObject) =>
                             {
                                 log.Debug("业务模块成功检查是否能够添加西门子PLC变量");
                                 check = (bool)checkObject;
                             }).
                             Error((ex) =>
                             {
                                 log.Error(ex, "业务模块未能成功检查是否能够添加西门子PLC变量");
                             }).
                             Request();
                        //- 判断是否能够添加西门子PLC变量
                        if (check)
                        {
                            log.Debug("调用异步任务模块添加西门子PLC变量");
                            // The add request runs on a worker thread, so the dialog stays open
                            // while it is in flight. ShieldEvent stays set until the form closes,
                            // so a second OK click cannot start a second add.
                            IEventServerClient serverClient = ServerClient;
                            // Captured here because CloseUI may clear the fields while the add
                            // request is still running.
                            IGUIStack guiStack = GUIStack;
                            new System.Threading.Thread(
                                new System.Threading.ThreadStart(() =>
                                {
                                    serverClient.CreateRequest("/Actuator/PLC/Siemens/AddVariable", variableJToken).
                                         Success((variableIdObject) =>
                                         {
                                             log.Debug("异步任务模块成功添加西门子PLC变量");
                                             NewVariableId = variableIdObject as String;
                                         }).
                                         Error((ex) =>
                                         {
                                             log.Error(ex, "异步任务模块未能成功添加西门子PLC变量");
                                         }).
                                         Request();

                                    // Close must run on the UI thread, so it is marshalled through
                                    // the root GUI. The null test skips Close when CloseUI has
                                    // already run, for example after Cancel was pressed.
                                    guiStack.RootGUI.Invoke(new MethodInvoker(() =>
                                    {
                                        //关闭窗口
                                        if (PageControl != null)
                                        {
                                            this.Close();
                                        }
                                    }));
                                })).Start();
                            // Leaves before the final debug log and before ShieldEvent is cleared.
                            return;
                        }
                        else
                        {
                            //返回失败
                            string warning = LanguageHelper.Translate("${PLC.MessageType.Warning}");
                            // Shown when the server check returns false or fails.
                            string message = LanguageHelper.Translate("${PLC.GUI.Variable.Add.CountError}");
                            // After the message box, ShieldEvent is cleared so the user can edit
                            // the input and press OK again.
                            MessageBox.Show(this, message, warning, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }

                    }
                }
                //取消事件屏蔽
                ShieldEvent = false;
            }
            log.Debug("事件完成");
        }
        #endregion
        #endregion

        #region [释放资源]
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region [初始化构件]
        /// <summary>
        /// okBtn and cancelBtn sit in columns 1 and 3 of buttonTLP, and markPanel sits in cell
        /// (1,1) of contentTLP, which is where RenderUI docks the page control. Load and
        /// FormClosing are wired here to RenderUI and CloseUI.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddSiemensPLCVariablePageForm));
            this.buttonPanel = new System.Windows.Forms.Panel();
            this.buttonTLP = new System.Windows.Forms.TableLayoutPanel();
            this.okBtn = new System.Windows.Forms.Button();
            this.cancelBtn = new System.Windows.Forms.Button();
            this.conentPanel = new System.Windows.Forms.Panel();
            this.contentTLP = new System.Windows.Forms.TableLayoutPanel();
            this.markPanel = new System.Windows.Forms.Panel();
            this.buttonPanel.SuspendLayout();
            this.buttonTLP.SuspendLayout();
            this.conentPanel.SuspendLayout();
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
            // conentPanel
            // 
            resources.ApplyResources(this.conentPanel, "conentPanel");
            this.conentPanel.Controls.Add(this.contentTLP);
            this.conentPanel.Name = "conentPanel";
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
            // AddSiemensPLCVariablePageForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.conentPanel);
            this.Controls.Add(this.buttonPanel);
            this.Name = "AddSiemensPLCVariablePageForm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.AddSiemensPLCVariablePageForm_FormClosing);
            this.Load += new System.EventHandler(this.AddSiemensPLCVariablePageForm_Load);
            this.buttonPanel.ResumeLayout(false);
            this.buttonTLP.ResumeLayout(false);
            this.conentPanel.ResumeLayout(false);
            this.contentTLP.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
