/*
 * Modal dialog for editing one PROFINET interface submodule. On load it takes the Id from the
 * JToken in Tag, fetches the full submodule from the business module and hosts the update page
 * inside contentPanel. OK validates through the page and sends the result as an update request,
 * and the form closes only when that request succeeds. Closing the form closes the page and pops
 * the form from the GUI stack. RenderUI always pushes the form onto that stack, even when loading
 * fails, so the pop in CloseUI stays paired with it.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using System;
using System.ComponentModel;
using System.Windows.Forms;
using TorvoLin;

namespace PelmeDor.Common.GUI
{
    /// <summary>
    /// PROFINET 接口子模块修改页面窗体
    /// </summary>
    [ToolboxItem(false)]
    [AppUI(Name = "ProfiNetInterfaceSubModuleUpdatePageForm", Type = typeof(ProfiNetInterfaceSubModuleUpdatePageForm))]
    public partial class ProfiNetInterfaceSubModuleUpdatePageForm : Form, IAppUI
    {
        /// <summary>
        /// 日志组件
        /// </summary>
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 事件服务客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// GUI 堆栈
        /// </summary>
        [AppResource("GUIStack")]
        public IGUIStack GUIStack;

        /// <summary>
        /// PROFINET接口子模块修改页面
        /// </summary>
        [AppResource("ProfiNetInterfaceSubModuleUpdatePageControl")]
        public ProfiNetInterfaceSubModuleUpdatePageControl PageControl;

        /// <summary>
        /// 是否屏蔽事件
        /// </summary>
        private Boolean ShieldEvent = false;


        /// <summary>
        /// IAppUIRender
        /// </summary>
        public void RenderUI()
        {
            // 屏蔽事件
            ShieldEvent = true;

            // 输入参数
            JToken selectModuleJToken = Tag as JToken;
            // Without a JToken in Tag no page is added, but the jump still reaches the stack push,
            // so the pop on close stays balanced.
            if (selectModuleJToken == null) goto End;

            // 获取PROFINET接口子模块ID
            String moduleId = selectModuleJToken.Value<String>("Id");

            // 调用业务模块获取需要修改的PROFINET接口子模块
            log.Debug("调用业务模块获取需要修改的PROFINET接口子模块");
            // Set only by the success callback. The code reads it right after Request(), so it
            // relies on the callbacks having run by the time Request() returns.
            JToken moduleJToken = null;
            ServerClient.CreateRequest("/Business/ProfiNet/Interface/Sub/GetModule", moduleId)
                        .Success((object moduleObject) =>
                        {
                            // 成功获取需要修改的PROFINET接口子模块
                            log.Debug("业务模块成功获取需要修改的PROFINET接口子模块");
                            moduleJToken = moduleObject as JToken;
                        })
                        .Error((Exception ex) =>
                        {
                            // 产生异常
                            log.Error(ex, "业务模块未能成功获取需要修改的PROFINET接口子模块");
                        }).Request();
            // Covers both an error callback and a success whose result is not a JToken. In either
            // case the form opens with an empty content panel.
            if (moduleJToken == null)
            {
                log.Error("无法获取需要修改的PROFINET接口子模块");
                goto End;
            }

            // 接口子模块设备类型页面渲染
            PageControl.Tag = moduleJToken;
            // Tag is set before RenderUI so the page renders the fetched submodule. Dock Fill lets
            // the page fill contentPanel once it is added.
            PageControl.RenderUI();
            PageControl.Dock = DockStyle.Fill;
            contentPanel.Controls.Add(PageControl);

        // Every path reaches this label, so the form is pushed exactly once per RenderUI.
        End:
            // 解除屏蔽事件
            ShieldEvent = false;

            // 停靠窗口
            GUIStack.Push(this);
        }

        /// <summary>
        /// IAppUICloser
        /// </summary>
        public void CloseUI()
        {
            // PageControl
            if (PageControl != null)
            {
                // The hosted page is closed before its reference is cleared.
                PageControl.CloseUI();
                PageControl = null;
            }

            // GUIStack
            if (GUIStack != null)
            {
                // Removes the entry pushed in RenderUI. Nulling GUIStack afterwards means a second
                // CloseUI cannot pop again.
                GUIStack.Pop();
                GUIStack = null;
            }

            // ServerClient
            ServerClient = null;
        }

        /// <summary>
        /// 构造方法
        /// </summary>
        public ProfiNetInterfaceSubModuleUpdatePageForm()
        {
            // The designer code wires Load to RenderUI and FormClosing to CloseUI, so rendering
            // and cleanup follow the form's own lifetime.
            InitializeComponent();
        }

        /// <summary>
        /// Form_Load
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ProfiNetInterfaceSubModuleUpdatePageForm_Load(Object sender, EventArgs e)
        {
            RenderUI();
        }

        /// <summary>
        /// 关闭窗体
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ProfiNetInterfaceSubModuleUpdatePageForm_FormClosing(Object sender, FormClosingEventArgs e)
        {
            CloseUI();
        }

        /// <summary>
        /// okBtn_Click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void okBtn_Click(Object sender, EventArgs e)
        {
            // Ignores repeated OK clicks while a validation or update is running.
            if (!ShieldEvent)
            {
                ShieldEvent = true;
                // 获取并校验输入参数
                JToken moduleJToken = PageControl.Check();
                if (moduleJToken != null)
                {
                    // 调用数据库模块修改PROFINET接口子模块
                    log.Debug("调用数据库模块修改PROFINET接口子模块");
                    // The form closes only after the request succeeded; a failure is logged and
                    // shown to the user, and the form stays open.
                    Boolean updated = false;
                    ServerClient.CreateRequest("/ProfiNet/Interface/Sub/UpdateModule", moduleJToken)
                                .Success((object _) =>
                                {
                                    // 成功修改PROFINET接口子模块
                                    log.Debug("数据库模块成功修改PROFINET接口子模块");
                                    // The flag read below is only true when the success callback
                                    // ran before Request() returned.
                                    updated = true;
                                })
                                .Error((Exception ex) =>
                                {
                                    // 产生异常
                                    log.Error(ex, "数据库模块未能成功修改PROFINET接口子模块");
                                    // The message box is owned by this dialog so it appears above
                                    // it.
                                    MessageBox.Show(this, "未能成功修改PROFINET接口子模块", Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                }).Request();

                    // 关闭窗体
                    if (updated)
                    {
                        // Close raises FormClosing, which runs CloseUI and clears PageControl. The
                        // flag reset below still runs afterwards.
                        Close();
                    }
                }
                // Also reached when validation fails, so OK works again after the user corrects
                // the input.
                ShieldEvent = false;
            }
        }

        /// <summary>
        /// cancelBtn_Click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cancelBtn_Click(Object sender, EventArgs e)
        {
            // 关闭窗体
            Close();
        }
    }
}
