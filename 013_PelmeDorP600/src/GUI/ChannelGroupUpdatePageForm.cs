/*
 * A dialog that hosts a ChannelGroupUpdatePageControl and applies its edit. On Load, RenderUI
 * passes the group JSON in Tag to PageControl, renders it and docks it into contentPanel. OK asks
 * PageControl.Check for the update object and sends it to the business update endpoint, while
 * Cancel simply closes. Every close runs CloseUI through FormClosing, which closes the child page
 * and clears the references.
 */
namespace PelmeDor.P600.GUI
{
    using Mimevan.Tools;
    using Mimevan.Tools.App.Local;
    using Mimevan.Tools.CSS.Local;
    using Mimevan.Tools.UI.Local;
    using Newtonsoft.Json.Linq;
    using NLog;
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;
    using TorvoLin;

    [Obsolete]
    /**
     * @description 编辑通道分组—分页窗口
     * @interface   IAppUI、IAppUIRender
     * @date        2022-11-4
     */
    [AppUI(Name = "ChannelGroupUpdatePageForm", Type = typeof(ChannelGroupUpdatePageForm))]
    [ToolboxItem(false)]
    public partial class ChannelGroupUpdatePageForm : Form, IAppUI, IAppUIRender, IAppUICloser
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient = null;

        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper = null;

        /// <summary>
        /// CloseUI closes and nulls this, so OK and RenderUI would find it null after any close.
        /// </summary>
        [AppResource("ChannelGroupUpdatePageControl")]
        public ChannelGroupUpdatePageControl PageControl = null;

        /// <summary>
        /// Set while OK is handled or rendering runs, so a click is not processed twice at once.
        /// </summary>
        private bool ShieldEvent = false;

        public ChannelGroupUpdatePageForm()
        {
            InitializeComponent();
        }

        /** 
         * @description 窗口加载
         * @date        2022-11-4
         */
        private void ChannelGroupPageForm_Load(object sender, EventArgs e)
        {
            // Tag must be set before the form loads; otherwise RenderUI returns and contentPanel
            // stays empty.
            RenderUI();
        }

        /** 
         * @description 窗口关闭
         * @date        2022-11-4
         */
        private void ChannelGroupUpdatePageForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Runs for every close, including the one made after a successful update and the one
            // from Cancel.
            CloseUI();
        }

        /**
        * @description 取消编辑分组
        * @date         2022-11-4
        */
        private void cancelBtn_Click(object sender, EventArgs e)
        {
            Close();
        }

        /** 
         * @description 确定编辑
         * @date        2022-11-4
         */
        private void okBtn_Click(object sender, EventArgs e)
        {
            //屏蔽交互事件
            if (!ShieldEvent)
            {
                ShieldEvent = true;

                //检查当前分组对象
                JToken oldGroupJToken = this.Tag as JToken;
                if (oldGroupJToken == null)
                {
                    ShieldEvent = false;
                    return;
                }

                //检查用户编辑的分组
                JToken channelJToken = PageControl.Check();
                // A null from Check, caused by a missing Tag or no selected position, ends the
                // click with nothing sent.
                if (channelJToken == null)
                {
                    ShieldEvent = false;
                    return;
                }

                //调用业务模块的修改通道分组接口，修改分组
                log.Debug("调用业务模块修改通道分组");
                bool updated = false;
                // updated is read after Request() returns, so the form closes only if Success has
                // run by then; on error, the box shows the exception message under a translated
                // caption.
                ServerClient.CreateRequest("/Business/Channel/UpdateGroup", channelJToken)
                            .Success(_ =>
                            {
                                log.Debug("业务模块成功修改通道分组");
                                updated = true;
                            })
                            .Error(ex =>
                            {
                                log.Error(ex, "业务模块未能成功修改通道分组");
                                MessageBox.Show(this, ex.Message, LanguageHelper.Translate("${P600.Channel.MessageType.Error}"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                            })
                            .Request();

                // The form closes after the request returns successfully; on failure the user
                // is told and the form stays open.
                if (updated)
                {
                    Close();
                }

                // 启用事件
                ShieldEvent = false;
            }
        }

        /** 
         * @interface   IAppUIRender
         * @description 渲染界面
         * @date        2022-11-4
         */
        public void RenderUI()
        {
            // 屏蔽事件
            ShieldEvent = true;

            // Tag检查
            JToken groupJToken = this.Tag as JToken;
            // Without Tag the child page is never rendered or added.
            if (groupJToken == null)
            {
                ShieldEvent = false;
                return;
            }

            PageControl.Tag = groupJToken;
            PageControl.RenderUI();
            PageControl.Dock = DockStyle.Fill;
            contentPanel.Controls.Add(PageControl);

            // 启用事件
            ShieldEvent = false;
        }

        /** 
         * @interface 	IAppUICloser
         * @description 关闭分页界面
         * @date 	    2022-11-4
         */
        public void CloseUI()
        {
            // The child page is closed before the references are dropped.
            if (PageControl != null)
            {
                PageControl.CloseUI();
                PageControl = null;
            }
            ServerClient = null;
        }

    }
}
