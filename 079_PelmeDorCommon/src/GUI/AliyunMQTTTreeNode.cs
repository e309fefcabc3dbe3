/*
 * Shows one Aliyun MQTT connection in the tree, with the connection's JSON view in Tag and one
 * child hub node that collects publish-topic nodes. RenderUI reads the connection Id, closes and
 * removes the existing topic nodes, then requests the topic list for that Id and adds one
 * AliyunMQTTPUBTopicTreeNode per entry. A single click shows the topic-list page control with the
 * connection view, while a double click or the inherited edit action opens the protocol edit form
 * modally. CloseUI closes the topic nodes and the page control and empties the node.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.UI.Local;
using NLog;
using Newtonsoft.Json.Linq;
using System.Windows.Forms;
using PelmeDor;
using TorvoLin.Common;
using TorvoLin.Common.TATK;
using System;

namespace PelmeDor.Common.GUI
{
    /// <summary>
    /// 阿里云MQTT树节点
    /// </summary>
    [AppUI(Name = "AliyunMQTTTreeNode", Type = typeof(AliyunMQTTTreeNode))]
    public class AliyunMQTTTreeNode : MQTTTreeNode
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
        /// 默认MQTT主题列表页面控件
        /// </summary>
        [AppResource("DefaultMQTTTopicListPageControl")]
        public DefaultMQTTTopicListPageControl PageControl = null;

        /// <summary>
        /// 发布主题中心树节点
        /// </summary>
        private TreeNode PUBTopicHubTreeNode = null;

        /// <summary>
        /// MQTT编号
        /// </summary>
        private string MQTTId = null;

        /// <summary>
        /// 渲染用户界面
        /// </summary>
        public override void RenderUI()
        {
            // The base class renders first; this override only adds the topic children.
            base.RenderUI();
            //从树节点标签属性中获取阿里云MQTT协议视图
            JToken mqttJToken = Tag as JToken;
            // When Tag is not a JToken, MQTTId and the existing topic nodes are left as they were.
            if (mqttJToken == null)
            {
                return;
            }
            //从阿里云MQTT协议视图中获取阿里云MQTT协议编号
            MQTTId = mqttJToken.Value<string>("Id");
            //清空发布主题中心树节点
            foreach (TreeNode node1 in PUBTopicHubTreeNode.Nodes) {
                // Each old topic node is closed before the hub is cleared so it releases its own
                // page control; only nodes of the Aliyun topic type get this call.
                AliyunMQTTPUBTopicTreeNode aliyunTreeNode = node1 as AliyunMQTTPUBTopicTreeNode;
                if(aliyunTreeNode != null)
                {
                    aliyunTreeNode.CloseUI();
                }
            }
            // MQTTId must already be set at this point, because LoadPUBTopicList sends it as the
            // request argument.
            PUBTopicHubTreeNode.Nodes.Clear();
            //加载发布主题列表
            LoadPUBTopicList();

        }

        /// <summary>
        /// 关闭用户界面
        /// </summary>
        public override void CloseUI()
        {
            // Topic nodes are closed as in RenderUI; the final Nodes.Clear then also removes the
            // hub node itself, leaving this node with no children.
            base.CloseUI();
            //清空发布主题列表树节点
            foreach(TreeNode node1 in PUBTopicHubTreeNode.Nodes){
                AliyunMQTTPUBTopicTreeNode aliyunTreeNode = node1 as AliyunMQTTPUBTopicTreeNode;
                if(aliyunTreeNode != null)
                {
                    aliyunTreeNode.CloseUI();
                }
            }
            PUBTopicHubTreeNode.Nodes.Clear();
            //关闭阿里云MQTT默认配置页面控件
            if(PageControl != null)
            {
                PageControl.CloseUI();
                PageControl = null;
            }
            //释放依赖
            AppSession = null;
            //清空节点
            Nodes.Clear();
        }

        /// <summary>
        /// 响应单击事件
        /// </summary>
        public override void OnClick()
        {
            //从标签属性中获取MQTT视图
            JToken mqttJToken = Tag as JToken;
            // The page control gets this connection's view as Tag on each click, then is rendered
            // and handed to the explorer for display.
            if (mqttJToken == null)
            {
                return;
            }
            //设置阿里云MQTT默认配置页面控件的标签属性为MQTT视图
            PageControl.Tag = mqttJToken;
            //刷新阿里云MQTT默认配置页面控件
            PageControl.RenderUI();
            //获取TR工作管理器
            BaseTRExplorer trExplorer = AppSession.GetAppBean("TRExplorer").GetValue<BaseTRExplorer>();
            //显示阿里云MQTT默认配置页面控件
            trExplorer.ShowControl(PageControl);
        }

        /// <summary>
        /// 响应双击事件
        /// </summary>
        public override void OnDoubleClick()
        {
            //显示编辑阿里云MQTT协议页面
            ShowEditMQTT();
        }

        /// <summary>
        /// 响应编辑MQTT协议按钮点击事件
        /// </summary>
        protected override void OnEditMQTT()
        {
            // The inherited edit action and a double click both end in ShowEditMQTT.
            ShowEditMQTT();
        }

        /// <summary>
        /// 实例化
        /// </summary>
        public AliyunMQTTTreeNode()
        {
            //静态文本
            string pubTopicsText = TATKConfiguration.LanguageHelper.Translate("${MQTT.Aliyun.GUI.Topic.PublishTopics}");
            string subTopicsText = TATKConfiguration.LanguageHelper.Translate("${MQTT.Aliyun.GUI.Topic.SubscriptionTopics}");
            string aliyunMQTTText = TATKConfiguration.LanguageHelper.Translate("${MQTT.Aliyun.GUI.Name}");
            //设置用户界面
            ExpandImageKey = "AliyunMQTT";
            CollapseImageKey = "AliyunMQTT";
            ImageKey = "AliyunMQTT";
            SelectedImageKey = "AliyunMQTT";
            Name = "AliyunMQTTNode";
            Text = aliyunMQTTText;
            //实例化发布主题树节点
            PUBTopicHubTreeNode = new TreeNode();
            // The hub is created once here and kept in PUBTopicHubTreeNode, which RenderUI and
            // CloseUI use to reach the topic nodes.
            PUBTopicHubTreeNode.Name = "PUBTopicHubNode";
            PUBTopicHubTreeNode.Text = pubTopicsText;
            PUBTopicHubTreeNode.ImageKey = "Topic";
            PUBTopicHubTreeNode.SelectedImageKey = "Topic";
            //将发布主题树节点添加进阿里云MQTT树节点
            Nodes.AddRange(new TreeNode[] {
                PUBTopicHubTreeNode
            });
        }

        /// <summary>
        /// 加载发布主题列表
        /// </summary>
        private void LoadPUBTopicList() {
            // The list is stored in a local inside the Success callback and checked right after
            // Request returns, so the code relies on the callbacks having run by then; on error,
            // or if the result is not a JArray, the local stays null and no nodes are added.
            log.Debug("调用数据库模块获取阿里云MQTT发布主题列表");
            JArray pubTopicJArray = null;
            //请求获取阿里云MQTT发布主题列表
            ServerClient.CreateRequest("/MQTT/Default/PUB/GetTopicList", MQTTId).Success((object pubTopicListObject) => {
                log.Debug("数据库模块成功获取阿里云MQTT发布主题列表");
                pubTopicJArray = pubTopicListObject as JArray;
            }).Error((Exception ex) => {
                log.Error(ex, "数据库模块未能成功获取阿里云MQTT发布主题列表");
            }).Request();
            if (pubTopicJArray == null) {
                return;
            }
            //如果没有发布列表
            if (pubTopicJArray.Count < 1) {
                return;
            }
            //逐个读取阿里云MQTT默认发布主题
            foreach(JToken pubTopicJToken in pubTopicJArray) {
                //从应用会话中获取阿里云MQTT协议发布主题树节点
                AliyunMQTTPUBTopicTreeNode aliyunMQTTPUBTopicTreeNode = AppSession.GetAppBean("AliyunMQTTPUBTopicTreeNode").GetValue<AliyunMQTTPUBTopicTreeNode>();
                // Each entry gets its own node from the app session; the node receives the entry
                // as Tag and is rendered before insertion, so its label is already set when it
                // appears.
                aliyunMQTTPUBTopicTreeNode.Tag = pubTopicJToken;
                aliyunMQTTPUBTopicTreeNode.RenderUI();
                PUBTopicHubTreeNode.Nodes.Add(aliyunMQTTPUBTopicTreeNode);
            }
        }

        /// <summary>
        /// 加载订阅主题列表
        /// </summary>
        private void LoadSUBTopicList() {

        }

        /// <summary>
        /// 显示编辑阿里协议页面
        /// </summary>
        private void ShowEditMQTT()
        {
            //从标签属性获取阿里云MQTT协议视图
            JToken mqttJToken = Tag as JToken;
            // The form is shown modally, owned by the window on top of GUIStack, with this node's
            // view as Tag; nothing in the tree is refreshed after it closes.
            if (mqttJToken == null)
            {
                return;
            }
            //获取编辑阿里云MQTT协议页面窗体
            UpdateAliyunMQTTProtocolPageForm editAliyunMQTTPageForm = AppSession.GetAppBean("UpdateAliyunMQTTProtocolPageForm").GetValue<UpdateAliyunMQTTProtocolPageForm>();
            //设置编辑阿里云MQTT协议页面窗体的标签属性为阿里云MQTT协议视图
            editAliyunMQTTPageForm.Tag = mqttJToken;
            //显示编辑阿里云MQTT协议页面窗体
            editAliyunMQTTPageForm.ShowDialog(GUIStack.Peek());
        }
    }
}
