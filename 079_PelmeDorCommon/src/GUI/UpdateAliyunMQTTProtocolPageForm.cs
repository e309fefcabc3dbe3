/*
 * A dialog that loads the Aliyun MQTT protocol for the entity whose Id is in Tag, hosts
 * UpdateAliyunMQTTProtocolPageControl to edit it, and sends the edited copy back. Load runs
 * RenderUI, which fetches the protocol through ServerClient, hands it to the control's Tag and
 * pushes the form onto GUIStack. OK validates through the control and submits. A successful OK and
 * Cancel both call Close, and the FormClosing handler then runs CloseUI to release the control and
 * pop the stack.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Windows.Forms;
using TorvoLin;

namespace PelmeDor.Common.GUI
{
    /// <summary>
    /// 修改阿里云MQTT协议页面
    /// </summary>
    [AppUI(Name = "UpdateAliyunMQTTProtocolPageForm", Type = typeof(UpdateAliyunMQTTProtocolPageForm))]
    public partial class UpdateAliyunMQTTProtocolPageForm : Form, IAppUI
    {
        #region 日志
        private static Logger log = LogManager.GetCurrentClassLogger();
        #endregion

        #region (Resource)服务器输入输出客户端
        /// <summary>
        /// 事件服务端客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;
        #endregion

        #region (Resource)界面栈
        /// <summary>
        /// 界面栈
        /// </summary>
        [AppResource("GUIStack")]
        public IGUIStack GUIStack;
        #endregion

        #region (Resource)修改阿里云MQTT协议用户控件
        /// <summary>
        /// 修改阿里云MQTT协议用户控件
        /// </summary>
        [AppResource("UpdateAliyunMQTTProtocolPageControl")]
        public UpdateAliyunMQTTProtocolPageControl PageControl;
        #endregion

        #region 屏蔽事件
        /// <summary>
        /// 屏蔽事件
        /// </summary>
        bool ShieldEvent;
        #endregion

        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        public UpdateAliyunMQTTProtocolPageForm()
        {
            InitializeComponent();
        }
        #endregion

        #region 生命周期
        /// <summary>
        /// 呈现界面
        /// </summary>
        public void RenderUI()
        {
            // 转换模型
            JToken inputJToken = Tag as JToken;
            // Without a JToken in Tag no protocol is fetched and the content area stays empty, but
            // the form is still pushed onto GUIStack below.
            if (inputJToken != null)
            {
                // 获取实体编号
                string entityId = inputJToken.Value<string>("Id");

                // 通知业务模块获取协议
                log.Debug($"调用业务模块获取阿里云MQTT协议");
                // The variable is read straight after Request(), so the code depends on Request()
                // running the Success or Error callback before it returns.
                JToken protocolJToken = null;
                ServerClient
                    .CreateRequest("/Business/MQTT/Aliyun/GetProtocolByParentId", entityId)
                    .Success(protocolObject =>
                    {
                        log.Debug($"业务模块成功获取阿里云MQTT协议");
                        protocolJToken = protocolObject as JToken;
                    })
                    .Error(ex =>
                    {
                        log.Error(ex, $"业务模块未能成功获取阿里云MQTT协议");
                    })
                    .Request();
                // On a failed fetch the control is never placed or given a Tag, so a later OK
                // click gets null from CheckProtocol and does nothing.
                if (protocolJToken != null)
                {
                    // 为用户控件添加数据
                    PageControl.Tag = protocolJToken;

                    // 呈现用户控件
                    PageControl.RenderUI();

                    // Docking fills markPanel, the centre cell of contentTLP.
                    PageControl.Dock = DockStyle.Fill;
                    markPanel.Controls.Add(PageControl);
                }
            }

            // 压入界面栈
            GUIStack.Push(this);
        }

        /// <summary>
        /// 关闭界面
        /// </summary>
        public void CloseUI()
        {
            // The null checks make a second call harmless. The control is closed before the stack
            // is popped, and the Pop balances the Push done in RenderUI.
            if (PageControl != null)
            {
                PageControl.CloseUI();//关闭用户控件
                PageControl = null;
            }

            if (GUIStack != null)
            {
                GUIStack.Pop();
                GUIStack = null;
            }

            ServerClient = null;
        }
        #endregion
        #region 窗体事件

        #region 加载窗体
        /// <summary>
        /// 加载窗体
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UpdateAliyunMQTTProtocolPageForm_Load(object sender, EventArgs e)
        {
            RenderUI();
        }
        #endregion

        #region 关闭窗体
        /// <summary>
        /// 关闭窗体
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UpdateAliyunMQTTProtocolPageForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Every way of closing, including Cancel and a successful OK, passes here.
            CloseUI();
        }
        #endregion

        #region 退出
        /// <summary>
        /// 取消按钮点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cancelBtn_Click(object sender, EventArgs e)
        {
            Close();
        }
        #endregion

        #region 修改阿里云MQTT协议
        /// <summary>
        /// 修改阿里云MQTT协议
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void okBtn_Click(object sender, EventArgs e)
        {
            // ShieldEvent is set for the whole handler and cleared at its end, so a click arriving
            // while it is still set is ignored rather than sending a second update.
            log.Debug($"修改阿里云MQTT协议按钮点击事件...");

            // 检查防止重复触发
            if (!ShieldEvent)
            {
                // 屏蔽防止重复触发
                ShieldEvent = true;

                // 转换模型
                JToken protocol = Tag as JToken;
                // Tag here is the entity record, not the protocol. It only gates the work, while
                // CheckProtocol validates the protocol held in the control's own Tag.
                if (protocol != null)
                {
                    // 检查输入
                    JToken content = PageControl.CheckProtocol();
                    // Null means validation failed and the control has already shown the reason,
                    // so the form stays open for corrections.
                    if (content != null)
                    {
                        // 通知业务模块修改协议
                        log.Debug($"调用业务模块修改阿里云MQTT协议");
                        bool updated = false;
                        ServerClient
                            .CreateRequest("/Business/MQTT/Aliyun/UpdateProtocol", content)
                            .Success(_ =>
                            {
                                log.Debug($"业务模块成功修改阿里云MQTT协议");
                                updated = true;
                            })
                            .Error(ex =>
                            {
                                log.Error(ex, $"业务模块未能成功修改阿里云MQTT协议");
                            })
                            .Request();

                        // The form closes only when the update succeeded; on failure it stays
                        // open so the edits are kept.
                        if (updated)
                        {
                            Close();
                        }
                    }
                }

                // 关闭防止重复触发
                ShieldEvent = false;
            }

            log.Debug($"事件完成");
        }
        #endregion
        #endregion
    }
}
