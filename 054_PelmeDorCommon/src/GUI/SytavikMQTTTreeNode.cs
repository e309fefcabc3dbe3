/*
 * Tree node for one Sytavik MQTT entry whose Tag is the MQTT JSON; it holds three fixed child hubs
 * for system, publish and subscribe topics. The constructor builds the hubs and the context menu
 * once. Each RenderUI call closes and removes the old topic nodes, then requests the three topic
 * lists by the entry's Id and adds one freshly obtained, rendered node per returned item. A single
 * click shows the topic list page in the explorer, while a double click or the edit action opens
 * the update dialog modally. The hubs are never replaced after construction, so RenderUI relies on
 * them being non-null.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using PelmeDor;
using TorvoLin.Common.TATK;

namespace PelmeDor.Common.GUI
{
    /// <summary>
    /// 协议的MQTT节点UI
    /// </summary>
    [AppUI(Name = "SytavikMQTTTreeNode", Type = typeof(SytavikMQTTTreeNode))]
    public class SytavikMQTTTreeNode : MQTTTreeNode
    {
        // 应用会话
        [AppResource]
        public IAppSession AppSession = null;

        // MQTT主题列表页签
        [AppResource("SytavikMQTTTopicListPageControl")]
        public SytavikMQTTTopicListPageControl PageControl = null;

        /// <summary>
        /// Hub nodes are plain TreeNodes created once in the constructor; their children are the
        /// per-topic nodes rebuilt by RenderUI.
        /// </summary>
        private TreeNode SystemTopicHubTreeNode = null;
        private TreeNode PUBTopicHubTreeNode = null;
        private TreeNode SUBTopicHubTreeNode = null;

        /// <summary>
        /// 渲染UI
        /// </summary>
        public override void RenderUI()
        {
            // Base rendering runs first, before the hubs are refilled.
            base.RenderUI();
            // 首先关闭原有子节点UI
            foreach (TreeNode systemTopicNode in SystemTopicHubTreeNode.Nodes)
            {
                // Old topic nodes are closed before Nodes.Clear so each can release its own state;
                // a child of any other type in a hub is removed without CloseUI.
                if (systemTopicNode is SytavikMQTTSystemTopicTreeNode singleSystemTopicTopicNode)
                {
                    singleSystemTopicTopicNode.CloseUI();
                }
            }
            // 清除原有系统主题
            SystemTopicHubTreeNode.Nodes.Clear();
            // 首先关闭原有子节点UI
            foreach (TreeNode pubTopicNode in PUBTopicHubTreeNode.Nodes)
            {
                if (pubTopicNode is SytavikMQTTPUBTopicTreeNode singlePUBTopicNode)
                {
                    singlePUBTopicNode.CloseUI();
                }
            }
            // 清除原有发布主题
            PUBTopicHubTreeNode.Nodes.Clear();
            // 首先关闭原有子节点UI
            foreach (TreeNode subTopicNode in SUBTopicHubTreeNode.Nodes)
            {
                if (subTopicNode is SytavikMQTTSUBTopicTreeNode singleSUBTopicNode)
                {
                    singleSUBTopicNode.CloseUI();
                }
            }
            // 清除原有订阅主题
            SUBTopicHubTreeNode.Nodes.Clear();
            // 获取MQTT数据
            if (Tag is JToken mqttJToken)
            {
                // 获取MQTT Id
                string mqttId = mqttJToken.Value<string>("Id");
                // 获取MQTT系统主题列表
                log.Debug("调用数据库模块获取宏拓MQTT系统主题列表");
                JArray systemTopicJArray = null;
                // Each list is read right after Request() returns. An error or a non-array result
                // leaves the variable null, so that hub simply stays empty and the next list is
                // still fetched.
                ServerClient.CreateRequest("/MQTT/Sytavik/System/GetTopicList", mqttId).Success(systemTopicListObject =>
                {
                    log.Debug("数据库模块成功获取宏拓MQTT系统主题列表");
                    systemTopicJArray = systemTopicListObject as JArray;

                }).Error(ex =>
                {
                    log.Error(ex, "数据库模块未能成功获取宏拓MQTT系统主题列表");

                }).Request();
                // 验证主题数据
                if (systemTopicJArray != null && systemTopicJArray.Count > 0)
                {
                    // Each item gets a new node from the app session, in array order; for example,
                    // a three-item array gives three children under the system hub.
                    foreach (JToken systemTopicJToken in systemTopicJArray)
                    {
                        // 渲染当前主题
                        SytavikMQTTSystemTopicTreeNode systemTopicNode = AppSession.GetAppBean("SytavikMQTTSystemTopicTreeNode").GetValue<SytavikMQTTSystemTopicTreeNode>();
                        systemTopicNode.Tag = systemTopicJToken;
                        systemTopicNode.RenderUI();
                        // 将当前主题添加到系统主题树视图
                        SystemTopicHubTreeNode.Nodes.Add(systemTopicNode);
                    }
                }
                // 获取MQTT发布主题列表
                log.Debug("调用数据库模块获取宏拓MQTT发布主题列表");
                JArray pubTopicJArray = null;
                // Follows the same pattern as the system list: a failure leaves the publish hub
                // empty without stopping the subscribe request.
                ServerClient.CreateRequest("/MQTT/Sytavik/PUB/GetTopicList", mqttId).Success(pubTopicListObject =>
                {
                    log.Debug("数据库模块成功获取宏拓MQTT发布主题列表");
                    pubTopicJArray = pubTopicListObject as JArray;

                }).Error(ex =>
                {
                    log.Error(ex, "数据库模块未能成功获取宏拓MQTT发布主题列表");

                }).Request();
                // 验证主题数据
                if (pubTopicJArray != null && pubTopicJArray.Count > 0)
                {
                    foreach (JToken pubTopicJToken in pubTopicJArray)
                    {
                        // 渲染当前主题
                        SytavikMQTTPUBTopicTreeNode pubTopicNode = AppSession.GetAppBean("SytavikMQTTPUBTopicTreeNode").GetValue<SytavikMQTTPUBTopicTreeNode>();
                        pubTopicNode.Tag = pubTopicJToken;
                        pubTopicNode.RenderUI();
                        // 将当前主题添加到发布主题树视图
                        PUBTopicHubTreeNode.Nodes.Add(pubTopicNode);
                    }
                }
                // 获取MQTT订阅主题列表
                log.Debug("调用数据库模块获取宏拓MQTT订阅主题列表");
                // The subscribe hub is filled here and shown under this node alongside the system
                // and publish hubs.
                JArray subTopicJArray = null;
                // A failure here only leaves the subscribe hub empty; nodes already added to the
                // other two hubs stay.
                ServerClient.CreateRequest("/MQTT/Sytavik/SUB/GetTopicList", mqttId).Success(subTopicListObject =>
                {
                    log.Debug("数据库模块成功获取宏拓MQTT订阅主题列表");
                    subTopicJArray = subTopicListObject as JArray;

                }).Error(ex =>
                {
                    log.Error(ex, "数据库模块未能成功获取宏拓MQTT订阅主题列表");

                }).Request();
                // 验证主题数据
                if (subTopicJArray != null && subTopicJArray.Count > 0)
                {
                    foreach (JToken subTopicJToken in subTopicJArray)
                    {
                        // 渲染当前主题
                        SytavikMQTTSUBTopicTreeNode subTopicNode = AppSession.GetAppBean("SytavikMQTTSUBTopicTreeNode").GetValue<SytavikMQTTSUBTopicTreeNode>();
                        subTopicNode.Tag = subTopicJToken;
                        subTopicNode.RenderUI();
                        // 将当前主题添加到订阅主题树视图
                        SUBTopicHubTreeNode.Nodes.Add(subTopicNode);
                    }
                }
            }
        }

        /// <summary>
        /// 关闭UI
        /// </summary>
        public override void CloseUI()
        {
            // Base cleanup runs before AppSession is cleared. OnClick and ShowEditMQTT dereference
            // AppSession, so they cannot work after CloseUI.
            base.CloseUI();
            AppSession = null;
        }

        /// <summary>
        /// 节点被点击
        /// </summary>
        public override void OnClick()
        {
            // 获取MQTT数据
            if (Tag is JToken mqttJToken)
            {
                // The shared page control is re-tagged and re-rendered on each click, so it shows
                // the topic list of the most recently clicked node.
                PageControl.Tag = mqttJToken;
                PageControl.RenderUI();
                // 尝试获取资源管理器控件
                BaseTRExplorer explorer = AppSession.GetAppBean("TRExplorer").GetValue<BaseTRExplorer>();
                // If the explorer bean yields null, the page is still rendered but not shown.
                if (explorer != null)
                {
                    // 在资源管理器展示MQTT主题列表页
                    explorer.ShowControl(PageControl);
                }
            }
        }

        /// <summary>
        /// 节点被双击
        /// </summary>
        public override void OnDoubleClick()
        {
            // Double click and the edit action both go through ShowEditMQTT, so they open the same
            // dialog.
            ShowEditMQTT();
        }

        /// <summary>
        /// 编辑MQTT按钮被点击
        /// </summary>
        protected override void OnEditMQTT()
        {
            ShowEditMQTT();
        }

        /// <summary>
        /// 日志
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 协议MQTT树节点
        /// </summary>
        public SytavikMQTTTreeNode()
        {
            // 初始化多语言文本
            string systemTopicText = TorvoLin.Common.TATK.TATKConfiguration.LanguageHelper.Translate("${MQTT.GUI.Sytavik.Topic.SystemTopics}");
            // Labels are translated once here, and RenderUI never resets them, so existing nodes
            // keep the text resolved at construction.
            string pubTopicText = TorvoLin.Common.TATK.TATKConfiguration.LanguageHelper.Translate("${MQTT.GUI.Topic.PublishTopics}");
            string subTopicText = TorvoLin.Common.TATK.TATKConfiguration.LanguageHelper.Translate("${MQTT.GUI.Topic.SubscriptionTopics}");
            string editText = TorvoLin.Common.TATK.TATKConfiguration.LanguageHelper.Translate("${MQTT.GUI.Button.Edit}");
            string protocalName = TorvoLin.Common.TATK.TATKConfiguration.LanguageHelper.Translate("${MQTT.GUI.Name.Sytavik}");

            // 设置图标
            ExpandImageKey = "SytavikMQTT";
            // The same image key is used for the expanded, collapsed, normal and selected states.
            CollapseImageKey = "SytavikMQTT";
            // 设置节点图标
            ImageKey = "SytavikMQTT";
            SelectedImageKey = "SytavikMQTT";
            //设置节点参数
            Name = "SytavikMQTTNode";
            Text = protocalName;
            // 添加节点右键菜单项
            ContextMenuStrip.Items.AddRange(new ToolStripItem[] {
                // 删除MQTT
                DeleteMQTTButton
            });

            // 初始化系统主题集树节点
            SystemTopicHubTreeNode = new TreeNode();
            // Hub names are fixed keys, and all three hubs share the Topic image.
            SystemTopicHubTreeNode.Name = "SystemTopicHubNode";
            SystemTopicHubTreeNode.Text = systemTopicText;
            SystemTopicHubTreeNode.ImageKey = "Topic";
            SystemTopicHubTreeNode.SelectedImageKey = "Topic";
            // 初始化发布主题集树节点
            PUBTopicHubTreeNode = new TreeNode();
            PUBTopicHubTreeNode.Name = "PUBTopicHubNode";
            PUBTopicHubTreeNode.Text = pubTopicText;
            PUBTopicHubTreeNode.ImageKey = "Topic";
            PUBTopicHubTreeNode.SelectedImageKey = "Topic";
            // 初始化订阅主题集树节点
            SUBTopicHubTreeNode = new TreeNode();
            SUBTopicHubTreeNode.Name = "SUBTopicHubNode";
            SUBTopicHubTreeNode.Text = subTopicText;
            SUBTopicHubTreeNode.ImageKey = "Topic";
            SUBTopicHubTreeNode.SelectedImageKey = "Topic";

            // 将主题集树节点添加到子节点
            Nodes.AddRange(new TreeNode[] {
                // 系统主题树
                SystemTopicHubTreeNode,
                // 发布主题树
                PUBTopicHubTreeNode,
                // 订阅主题树
                SUBTopicHubTreeNode
            });
        }

        /// <summary>
        /// Does nothing if Tag is not a JToken. The dialog receives the same JSON object as a
        /// reference, so its edits touch this node's Tag. It is shown modally with the top of the
        /// GUI stack as owner.
        /// </summary>
        private void ShowEditMQTT()
        {
            if (Tag is JToken mqttJToken)
            {
                UpdateSytavikMQTTProtocolPageForm updateMQTTForm = AppSession.GetAppBean("UpdateSytavikMQTTProtocolPageForm").GetValue<UpdateSytavikMQTTProtocolPageForm>();
                updateMQTTForm.Tag = mqttJToken;
                updateMQTTForm.ShowDialog(GUIStack.Peek());
            }
        }
    }
}
