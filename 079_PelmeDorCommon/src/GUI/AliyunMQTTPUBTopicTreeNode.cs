/*
 * Shows one publish topic of an Aliyun MQTT connection as a tree node whose Tag holds the topic's
 * JSON view. RenderUI turns that view into the node label. A single click fills the injected
 * variable-list control with the same view and shows it through the TR explorer. A double click or
 * the edit menu item opens a modal edit form, then asks the MQTT hub node three levels up to
 * reload. The variable-list menu item opens a modal browse form and re-renders the control
 * afterwards, and CloseUI releases the control and the injected references.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.UI.Local;
using NLog;
using Newtonsoft.Json.Linq;
using System;
using System.Windows.Forms;
using PelmeDor;
using TorvoLin;
using TorvoLin.Common;
using TorvoLin.Common.TATK;

namespace PelmeDor.Common.GUI
{
    /// <summary>
    /// 阿里云MQTT发布主题树节点
    /// </summary>
    [AppUI(Name = "AliyunMQTTPUBTopicTreeNode", Type = typeof(AliyunMQTTPUBTopicTreeNode))]
    public class AliyunMQTTPUBTopicTreeNode : TRTreeNode, IAppUI, IAppUIRender, IAppUICloser
    {
        /// <summary>
        /// 日志管理器
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 应用会话
        /// </summary>
        [AppResource]
        public IAppSession AppSession = null;

        /// <summary>
        /// GUI控件栈
        /// </summary>
        [AppResource("GUIStack")]
        public IGUIStack GUIStack = null;

        /// <summary>
        /// GUI页面控件
        /// </summary>
        [AppResource("AliyunMQTTVariableListBrowsePageControl")]
        public AliyunMQTTVariableListBrowsePageControl PageControl = null;

        /// <summary>
        /// 屏蔽事件标志
        /// </summary>
        private bool ShieldEvent = false;

        /// <summary>
        /// 渲染用户界面
        /// </summary>
        public void RenderUI()
        {
            //从标签属性中获取阿里云MQTT发布主题视图
            JToken publishTopicJToken = Tag as JToken;
            // Without a view the node keeps the placeholder text set in the constructor.
            if (publishTopicJToken == null) {
                return;
            }
            //获取阿里云MQTT发布主题编号
            string orderNumber = publishTopicJToken.Value<string>("OrderNumber");
            // A missing OrderNumber yields null, and concatenating null adds nothing, so the label
            // becomes just "TOPIC"; an OrderNumber of "3" gives "TOPIC3".
            string text = "TOPIC" + orderNumber;
            this.Text = text;
        }

        /// <summary>
        /// 关闭用户界面
        /// </summary>
        public void CloseUI()
        {
            //如果页面控件不为空
            if(PageControl != null)
            {
                // This node owns the variable-list control and closes it; AliyunMQTTTreeNode calls
                // this method on each topic node before it clears them.
                PageControl.CloseUI();
                PageControl = null;
            }
            // GUIStack is only dropped here, not popped, since nothing in this class pushes onto
            // it.
            GUIStack = null;
            AppSession = null;
        }

        /// <summary>
        /// 响应单击事件
        /// </summary>
        public override void OnClick()
        {
            //显示直采变量列表控件
            ShowBrowseVariableList();
        }

        /// <summary>
        /// 响应双击事件
        /// </summary>
        public override void OnDoubleClick()
        {
            //显示编辑阿里云MQTT页面控件
            ShowEditTopic();
        }

        /// <summary>
        /// 实例化
        /// </summary>
        public AliyunMQTTPUBTopicTreeNode() : base()
        {
            //静态文本
            string editTopicText = TATKConfiguration.LanguageHelper.Translate("${MQTT.Aliyun.GUI.Topic.Button.Edit}");
            // The captions for the two context-menu items are looked up through the language
            // helper before the menu is built.
            string variableListText = TATKConfiguration.LanguageHelper.Translate("${MQTT.Aliyun.GUI.Topic.Button.Variables}");
            //设置名称
            Name = "AliyunPUBTopicNode";
            //设置文本
            Text = "Defualt Producer Topic";
            //设置是否是文件夹
            IsFolder = false;
            //设置图片键
            ExpandImageKey = "Topic";
            // The same image key is used for every state, so the icon does not change when the
            // node is expanded, collapsed or selected.
            CollapseImageKey = "Topic";
            ImageKey = "Topic";
            SelectedImageKey = "Topic";
            //实例化节点右键菜单
            this.ContextMenuStrip = new ContextMenuStrip();
            //实例化编辑主题按钮
            ToolStripMenuItem editTopicButton = new ToolStripMenuItem();
            editTopicButton.Text = editTopicText;
            // The menu handlers go through the ShieldEvent guard, while OnClick and OnDoubleClick
            // call the show methods directly.
            editTopicButton.Click += EditTopicButton_Click;
            //实例化变量列表按钮
            ToolStripMenuItem variableListButton = new ToolStripMenuItem();
            variableListButton.Text = variableListText;
            variableListButton.Click += VariableListButton_Click;
            //将编辑主题按钮和变量列表按钮添加进右键菜单
            this.ContextMenuStrip.Items.AddRange(new ToolStripItem[] { editTopicButton, variableListButton });
        }

        /// <summary>
        /// 显示编辑阿里云MQTT发布主题页面控件
        /// </summary>
        private void ShowEditTopic()
        {
            // The form receives this node's JToken as its Tag, and ShowDialog blocks until the
            // form closes, so the tree refresh below runs only after the edit ends.
            log.Debug("显示编辑阿里云MQTT发布主题控件...");
            //从标签属性中获取阿里云MQTT发布主题视图
            JToken publishTopicJToken = Tag as JToken;
            if (publishTopicJToken == null) {
                log.Debug("显示完成");
                return;
            }
            //获取编辑默认MQTT协议生产者页面窗体
            UpdateDefaultMQTTPUBTopicPageForm editDefaultMQTTPUBTopicPageForm = AppSession.GetAppBean("UpdateDefaultMQTTPUBTopicPageForm").GetValue<UpdateDefaultMQTTPUBTopicPageForm>();
            //设置编辑默认MQTT协议生产者页面窗体的标签属性为发布主题视图
            editDefaultMQTTPUBTopicPageForm.Tag = publishTopicJToken;
            //显示编辑默认MQTT协议生产者页面窗体
            editDefaultMQTTPUBTopicPageForm.ShowDialog(GUIStack.Peek());
            //刷新MQTT中心树节点
            TreeNode pubTopicNode = Parent.Parent.Parent;
            // The topic node sits under the publish-topic hub node, which sits under the MQTT
            // node, so three Parent steps reach the node that holds the MQTT entries; it is asked
            // to reload only if it implements IMQTTHubTreeNode.
            TreeView parentNodeTree = TreeView;
            if (pubTopicNode != null)
            {
                IMQTTHubTreeNode mqttHubTreeNode = pubTopicNode as IMQTTHubTreeNode;
                if(mqttHubTreeNode != null)
                {
                    if(parentNodeTree != null)
                    {
                        // BeginUpdate and EndUpdate bracket FlushMQTT so the TreeView does not
                        // repaint while nodes are rebuilt; both are skipped when this node is not
                        // in a tree.
                        parentNodeTree.BeginUpdate();
                    }
                    mqttHubTreeNode.FlushMQTT();
                    if (parentNodeTree != null)
                    {
                        parentNodeTree.EndUpdate();
                    }
                }
            }
            log.Debug("显示完成");
        }

        /// <summary>
        /// 显示编辑变量列表页面
        /// </summary>
        private void ShowEditVarialeList()
        {
            //从标签属性中获取阿里云MQTT发布主题视图
            JToken publishTopicJToken = Tag as JToken;
            // The modal browse form gets this topic's view, but PageControl is only re-rendered
            // afterwards and keeps whatever Tag ShowBrowseVariableList last gave it.
            if (publishTopicJToken == null) {
                return;
            }
            //获取阿里云MQTT变量列表编辑页面窗体
            AliyunMQTTVariableListBrowsePageForm aliyunMQTTVariableListEditPageForm = AppSession.GetAppBean("AliyunMQTTVariableListBrowsePageForm").GetValue<AliyunMQTTVariableListBrowsePageForm>();
            //设置阿里云MQTT变量列表编辑页面窗体的标签为窗体标签
            aliyunMQTTVariableListEditPageForm.Tag = publishTopicJToken;
            //显示阿里云MQTT变量列表编辑页面窗体
            aliyunMQTTVariableListEditPageForm.ShowDialog(GUIStack.Peek());
            //刷新MQTT变量列表控件
            PageControl.RenderUI();
        }

        /// <summary>
        /// 显示浏览变量列表页面
        /// </summary>
        private void ShowBrowseVariableList()
        {
            //从标签属性中获取阿里云MQTT发布主题视图
            JToken publishTopicJToken = Tag as JToken;
            // PageControl's Tag is reset to this topic on every click before it renders and is
            // handed to the explorer, so the control always shows the topic last clicked.
            if (publishTopicJToken == null)
            {
                return;
            }
            //设置变量列表控件的标签属性为发布主题视图
            PageControl.Tag = publishTopicJToken;
            //刷新变量列表控件
            PageControl.RenderUI();
            //获取TR工作管理器
            BaseTRExplorer trExplorer = AppSession.GetAppBean("TRExplorer").GetValue<BaseTRExplorer>();
            //显示变量列表控件
            trExplorer.ShowControl(PageControl);
        }

        /// <summary>
        /// 响应编辑阿里云MQTT发布主题页面变量列表按钮点击事件
        /// </summary>
        /// <param name="sender">事件发布方</param>
        /// <param name="e">事件参数</param>
        private void VariableListButton_Click(object sender, EventArgs e)
        {
            // ShieldEvent stops a second menu click from starting another modal form while
            // ShowDialog is still pumping messages for the first; the flag is cleared only when
            // the call returns.
            if (!ShieldEvent)
            {
                ShieldEvent = true;
                //显示编辑变量列表页面
                ShowEditVarialeList();
                ShieldEvent = false;
            }
        }

        /// <summary>
        /// 响应编辑阿里云MQTT发布主题页面编辑主题按钮点击事件
        /// </summary>
        /// <param name="sender">事件发布方</param>
        /// <param name="e">事件参数</param>
        private void EditTopicButton_Click(object sender, EventArgs e)
        {
            // Both menu handlers share one flag, so neither can start while the other's dialog is
            // open.
            if (!ShieldEvent)
            {
                ShieldEvent = true;
                //显示编辑阿里云MQTT发布主题页面
                ShowEditTopic();
                ShieldEvent = false;
            }
        }
    }
}
