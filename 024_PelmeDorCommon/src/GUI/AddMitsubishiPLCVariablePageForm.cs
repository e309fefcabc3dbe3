/*
 * Hosts the shared variable-editing control in a dialog for adding a Mitsubishi PLC variable under
 * the PLC record held in Tag. Load calls RenderUI, which embeds PageControl and pushes the form
 * onto GUIStack; FormClosing calls CloseUI, which closes PageControl, pops the stack and drops the
 * injected references, so each push is paired with a pop on close. Pressing OK validates the
 * entered variable through PageControl and asks the server whether it may be added. On approval, a
 * worker thread sends the add request and closes the form once that request has finished.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using NLog;
using Newtonsoft.Json.Linq;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.UI.Local;
using Mimevan.Tools.CSS.Local;
using TorvoLin;

namespace PelmeDor.Common.GUI
{
    [Mimevan.Tools.UI.Local.AppUI(Name = "AddMitsubishiPLCVariablePageForm", Type = typeof(AddMitsubishiPLCVariablePageForm))]
    public partial class AddMitsubishiPLCVariablePageForm : Form, IAppUI, IAppUIRender, IAppUICloser
    {
        // 日志对象
        private static Logger log = LogManager.GetCurrentClassLogger();

        // 事件服务客户端
        [Mimevan.Tools.App.Local.AppResource]
        public IEventServerClient ServerClient;

        // 界面语言
        [Mimevan.Tools.App.Local.AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;

        // 界面栈
        [Mimevan.Tools.App.Local.AppResource("GUIStack")]
        public IGUIStack GUIStack;

        // 添加三菱PLC变量页面
        [Mimevan.Tools.App.Local.AppResource("UpdateMitsubishiPLCVariablePageControl")]
        public UpdateMitsubishiPLCVariablePageControl PageControl;

        // 新添加的变量的记录id
        public string NewVariableId;

        // 是否屏蔽事件
        private bool ShieldEvent = false;

        // 渲染界面
        public void RenderUI()
        {
            // 设备数据
            JToken variableJToken = this.Tag as JToken;
            // Without a PLC record in Tag the page control is not embedded, yet the form is still
            // pushed, so the Pop in CloseUI stays balanced.
            if (variableJToken != null)
            {
                // 设置三菱PLC变量页面
                PageControl.Dock = DockStyle.Fill;
                this.markPanel.Controls.Add(PageControl);
            }

            // 显示添加三菱PLC变量窗口
            GUIStack.Push(this);
        }

        // 关闭界面
        public void CloseUI()
        {
            // 关闭三菱PLC变量页面
            PageControl.CloseUI();
            // Each close clears these references, so a second RenderUI on the same instance needs
            // them injected again.
            PageControl = null;

            // 移除添加变量窗口
            GUIStack.Pop();
            GUIStack = null;

            LanguageHelper = null;
            ServerClient = null;
        }

        // 构造函数
        public AddMitsubishiPLCVariablePageForm()
        {
            // 初始化界面
            InitializeComponent();
        }

        // 页面加载事件
        private void AddMitsubishiPLCVariablePageForm_Load(object sender, EventArgs e)
        {
            // 渲染界面
            RenderUI();
        }

        // 页面关闭事件
        private void AddMitsubishiPLCVariablePageForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // 关闭界面
            CloseUI();
        }

        // 关闭添加变量界面
        private void cancelBtn_Click(object sender, EventArgs e)
        {
            // Close raises FormClosing, which runs CloseUI; cancelling is not blocked by
            // ShieldEvent.
            Close();
        }

        // 添加三菱PLC变量
        private void okBtn_Click(object sender, EventArgs e)
        {
            log.Debug("添加三菱PLC变量的按钮的点击事件...");
            // ShieldEvent blocks re-entry while this handler runs; once the background add
            // starts it stays set, so it also covers the add thread.
            if (ShieldEvent == false)
            {
                // 屏蔽事件
                ShieldEvent = true;
                // adding records whether the worker thread was started; only in that case is
                // ShieldEvent left set at the end.
                bool adding = false;

                // 设备数据
                JToken parentPLCJToken = this.Tag as JToken;
                if (parentPLCJToken != null)
                {
                    // The parent PLC's Id is copied into the new variable as ParentId, which both
                    // the check request and the add request receive.
                    string parentId = parentPLCJToken.Value<string>("Id");

                    // 变量数据
                    JToken variableJToken = PageControl.CheckVariable();
                    // A null result from CheckVariable stops here: nothing is sent and the shield
                    // is released, so OK can be pressed again.
                    if (variableJToken != null)
                    {
                        // 设置父ID
                        variableJToken["ParentId"] = parentId;

                        // 检查配置是否能够添加变量
                        log.Debug("调用业务模块检查是否能够添加三菱PLC变量");
                        bool check = false;
                        // The check flag starts false and only the Success callback can set it,
                        // so an Error leaves it false and the add does not proceed.
                        ServerClient.CreateRequest("/Business/PLC/Mitsubishi/CheckAddVariable", variableJToken).Success((object checkObject) => {

                            log.Debug("业务模块成功检查是否能够添加三菱PLC变量");
                            // The check result is read as soon as Request() returns, so the
                            // decision below depends on this callback having run by then.
                            check = (bool)checkObject;

                        }).Error((Exception ex) => {

                            log.Error(ex, "业务模块未能成功检查是否能够添加三菱PLC变量");

                        }).Request();

                        // 检查通过
                        if (check == true)
                        {
                            // 添加新三菱PLC变量
                            log.Debug("调用异步任务模块添加三菱PLC变量");
                            // GUIStack is copied to a local because CloseUI sets the field to null
                            // while the form closes, and the thread still needs the reference for
                            // its Invoke call.
                            IGUIStack guiStack = GUIStack;
                            Thread thread = new Thread(new ThreadStart(() => {
                                ServerClient.CreateRequest("/Actuator/PLC/Mitsubishi/AddVariable", variableJToken)
                                    .Success((object variableIdObject) =>
                                    {
                                        log.Debug("异步任务模块成功添加三菱PLC变量");
                                        // NewVariableId is set only on success; on error it keeps
                                        // its previous value, and the form is closed either way.
                                        NewVariableId = variableIdObject as string;

                                    }).Error((Exception ex) =>
                                    {
                                        log.Error(ex, "异步任务模块未能成功添加三菱PLC变量");

                                    }).Request();

                                // 关闭添加变量窗口
                                guiStack.RootGUI.Invoke(new MethodInvoker(Close));
                            }));
                            thread.Start();
                            adding = true;
                        }
                        else
                        {
                            // A false or failed check reaches here; the message text is the
                            // count error.
                            string messageType = LanguageHelper.Translate("${PLC.MessageType.Warning}");
                            string message = LanguageHelper.Translate("${PLC.GUI.Variable.Add.CountError}");
                            MessageBox.Show(this, message, messageType, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }
                }

                // 解除事件屏蔽
                if (!adding)
                {
                    ShieldEvent = false;
                }
            }
            log.Debug("事件完成");
        }
    }
}
