/*
 * Tree node for one serial port, built on P500PLCDeviceHubTreeNode. RenderUI shows the port's
 * "Name" from its Tag JToken and then refreshes its device list. Double-clicking the node or
 * choosing the edit entry in its context menu opens a modal edit form. After that form closes, the
 * node refetches the port by Id and replaces its Tag.
 */
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using System.Windows.Forms;
using static TorvoLin.Common.TATK.TATKConfiguration;

namespace PelmeDor.P500.GUI
{
    [AppUI(Name = "COMTreeNode", Type = typeof(COMTreeNode))]
    public class COMTreeNode : P500PLCDeviceHubTreeNode
    {
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        #region 树节点方法

        /// <summary>
        /// 渲染界面
        /// </summary>
        public override void RenderUI()
        {
            // The Tag is the port JToken the hub assigns before calling RenderUI; without it
            // neither the text nor the device list is updated.
            JToken portJToken = this.Tag as JToken;
            if (portJToken != null)
            {
                string resourceName = portJToken.Value<string>("Name");
                this.Text = resourceName;

                FlushDeviceList();
            }
        }
        #endregion 树节点方法

        /// <summary>
        /// 编辑端口的双击事件
        /// </summary>
        public override void OnDoubleClick()
        {
            ShowEditPort();
        }

        public COMTreeNode()
        {
            string txt_EditButton = LanguageHelper.Translate("${P500.CPU.GUI.Button.Edit}");
            this.Name = "COMNode";
            this.Text = "COM";
            this.IsFolder = false;
            this.ImageKey = "COM";
            this.SelectedImageKey = "COM";
            this.CollapseImageKey = "COM";
            this.ExpandImageKey = "COM";
            ToolStripMenuItem editButton = new ToolStripMenuItem();
            editButton.Text = txt_EditButton;
            editButton.Click += new System.EventHandler(this.EditPortButton_Click);
            // ContextMenuStrip and AddDeviceButton are not created here, so this relies on the
            // base-class constructor, which runs first, having set them.
            this.ContextMenuStrip.Items.AddRange(new ToolStripItem[] { editButton, AddDeviceButton });
        }

        /// <summary>
        /// 显示编辑串行端口界面
        /// </summary>
        private void ShowEditPort()
        {
            JToken portJToken = this.Tag as JToken;
            if (portJToken != null)
            {
                string resourceId = portJToken.Value<string>("Id");
                UpdateCOMPortPageForm form = AppSession.GetAppBean("UpdateCOMPortPageForm").GetValue<UpdateCOMPortPageForm>();
                form.Tag = portJToken;
                // ShowDialog blocks until the form closes, with the current top of GUIStack as
                // owner.
                form.ShowDialog(GUIStack.Peek());

                log.Debug("调用数据库模块获取串行端口");
                // The local is cleared before the fetch so that a failed request leaves it null
                // and the old Tag is kept.
                portJToken = null;
                ServerClient
                    .CreateRequest("/COM/GetPort", resourceId)
                    .Success(portObject =>
                    {
                        log.Debug("数据库模块成功获取串行端口");
                        portJToken = portObject as JToken;
                    })
                    .Error(ex =>
                    {
                        log.Error(ex, "数据库模块未能成功获取串行端口");
                    })
                    .Request();
                if (portJToken != null)
                {
                    // Only the Tag is replaced with the refetched port; Text and the device list
                    // are not re-rendered here.
                    this.Tag = portJToken;
                }
            }
        }

        /// <summary>
        /// 编辑连接配置按钮的点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void EditPortButton_Click(object sender, System.EventArgs e)
        {
            ShowEditPort();
        }
    }
}
