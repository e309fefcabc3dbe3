/*
 * A modal dialog that edits the variables of one unit by hosting the injected
 * ProfiNetVariableEditPageControl. On Load it passes its JToken Tag to that control, renders the
 * control and docks it into contentPanel. On OK it takes the control's Check() result and, when
 * that is non-empty, sends it to "/Business/ProfiNet/UpdateVariableList" and closes. Closing by OK
 * or by Cancel raises FormClosing, which runs CloseUI.
 */
using System.Windows.Forms;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using TorvoLin;
using TorvoLin.Common;


namespace PelmeDor.Common.GUI
{
    [System.ComponentModel.ToolboxItem(false)]
    [AppUI(Name="ProfiNetVariableEditPageForm", Type=typeof(ProfiNetVariableEditPageForm))]
    [System.Obsolete]
    public partial class ProfiNetVariableEditPageForm : Form, IAppUI, IAppUIRender, IAppUICloser
    {
        /// <summary>启动日志系统</summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// This is the control that does the actual editing; the form only places it, and on OK
        /// collects its Check() result.
        /// </summary>
        [AppResource("ProfiNetVariableEditPageControl")]
        public ProfiNetVariableEditPageControl PageControl;

        /// <summary>UI事件屏蔽开关</summary>
        private bool ShieldEvent;

        //====================================================================================================
        // 【功能扩展】IAppUIRender接口
        //====================================================================================================

        /// <summary>用于UI数据渲染</summary>
        public void RenderUI()
        {
            // 启动UI事件屏蔽开关，阻止响应后续用户动作的响应
            this.ShieldEvent = true;

            // 获取携带数据
            JToken carryTag = this.Tag as JToken;
            // Without a JToken Tag, contentPanel is left empty and nothing is rendered.
            if (carryTag == null) { goto LayoutEndTag; }

            // 渲染UI
            this.PageControl.Tag = carryTag;
            // Tag is assigned first, so the unit is already in place when the control's RenderUI
            // runs.
            this.PageControl.RenderUI();
            this.PageControl.Dock = DockStyle.Fill;

            this.contentPanel.Controls.Add(this.PageControl);

            LayoutEndTag:
            // 关闭UI事件屏蔽开关
            this.ShieldEvent = false;
        }

        //====================================================================================================
        // 【功能扩展】IAppUICloser接口
        //====================================================================================================

        /// <summary> 用于UI关闭</summary>
        public void CloseUI()
        {
            // okBtn_Click sends its request through ServerClient before calling Close, which is
            // what triggers this method through FormClosing.
            this.ServerClient = null;
        }

        //====================================================================================================
        // 【功能扩展】GUI事件定义
        //====================================================================================================

        public ProfiNetVariableEditPageForm()
        {
            InitializeComponent();
        }

        private void ProfiNetVariableEditPageForm_Load(object sender, System.EventArgs e)
        {
            // 执行UI渲染动作
            this.RenderUI();
        }

        private void ProfiNetVariableEditPageForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // 执行UI关闭动作
            this.CloseUI();
        }

        private void okBtn_Click(object sender, System.EventArgs e)
        {
            if (this.ShieldEvent) return;
            // 启动UI事件屏蔽开关，阻止响应后续用户动作的响应
            this.ShieldEvent = true;

            // 检核GUI数据
            JArray variableJArray = this.PageControl.Check();
            // A null or empty Check() result sends nothing and leaves the dialog open.
            if (variableJArray != null && variableJArray.Count > 0)
            {
                //保存PROFINET变量列表
                log.Debug("调用业务模块修改PROFINET变量列表");
                this.ServerClient.CreateRequest("/Business/ProfiNet/UpdateVariableList", variableJArray).
                    Success((_) =>
                    {
                        log.Debug("业务模块成功修改PROFINET变量列表");
                    }).
                    Error((ex) =>
                    {
                        // A failed save is only logged, and the dialog still closes below.
                        log.Error(ex, "业务模块未能成功修改PROFINET变量列表");
                    }).
                    Request();

                // 关闭变量编辑框
                this.Close();
            }

            // 关闭UI事件屏蔽开关
            this.ShieldEvent = false;
        }

        /// <summary>
        /// Closes without saving; FormClosing still runs CloseUI.
        /// </summary>
        private void cancelBtn_Click(object sender, System.EventArgs e)
        {
            // 关闭变量编辑框
            this.Close();
        }
    }
}
