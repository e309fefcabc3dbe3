/*
 * A tree node for one MQTT entry, whose Tag carries the entry as a JToken with Name and Id. The
 * constructor builds a context menu with Edit and Delete items. Each click passes through the
 * ShieldEvent flag, which blocks a second handler while one is running, and then calls OnEditMQTT
 * (left to subclasses) or OnDeleteMQTT. Deletion asks the user to confirm, sends the delete
 * request on a worker thread and then refreshes the parent hub node back on the UI thread. The
 * injected ServerClient, LanguageHelper and GUIStack are used by deletion and released by CloseUI.
 */
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Threading;
using System.Windows.Forms;
using PelmeDor.Common;
using TorvoLin;
using TorvoLin.Common.TATK;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;

namespace PelmeDor.Common.GUI
{

    public abstract partial class MQTTTreeNode : TRTreeNode, IAppUI
    {

        // ---------- 交互对象定义 ----------

        // 服务客户端 - 事件服务端
        [AppResource]
        public IEventServerClient ServerClient;

        // 语言帮助器
        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;

        // 界面栈
        [AppResource("GUIStack")]
        public IGUIStack GUIStack;

        // ---------- 字段定义 ----------

        // 日志实体对象
        private static Logger log = LogManager.GetCurrentClassLogger();

        // 编辑MQTT按钮
        private ToolStripMenuItem EditMQTTButton;

        // 删除MQTT按钮
        public ToolStripMenuItem DeleteMQTTButton;

        // 屏蔽事件标记
        protected bool ShieldEvent;

        // ---------- 方法定义 ----------

        // 绘制界面
        public virtual void RenderUI()
        {
            // 实体定义
            JToken entity = Tag as JToken;
            // Without a JToken tag the text stays as it is, for example the default "MQTT" set by
            // the constructor.
            if (entity == null) return;

            // 更新文本
            string name = entity.Value<string>("Name");
            // An empty or missing Name also keeps the old text instead of blanking the node.
            if (String.IsNullOrEmpty(name)) return;
            Text = name;
        }

        // 关闭界面
        public virtual void CloseUI()
        {
            ServerClient = null;
            LanguageHelper = null;
            GUIStack = null;
        }

        // 编辑MQTT
        protected abstract void OnEditMQTT();

        // 删除MQTT
        protected virtual void OnDeleteMQTT()
        {

            // 实体定义
            JToken entity = Tag as JToken;
            if (entity == null) return;

            // 显示询问消息框
            string text = LanguageHelper.Translate("${MQTT.GUI.Question.DeleteMQTT}");
            string captain = LanguageHelper.Translate("${MQTT.MessageType.Question}");
            // The dialog is owned by whatever GUIStack.Peek returns, and any answer but Yes
            // cancels the deletion.
            DialogResult result = MessageBox.Show(GUIStack.Peek(), text, captain, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (result != DialogResult.Yes) return;

            // 获取参数
            TreeNode parentNode = Parent;
            TreeView treeView = TreeView;
            string mqttId = entity.Value<string>("Id");

            // 调用异步模块删除MQTT
            log.Debug("调用异步模块删除MQTT");
            // Parent, TreeView and the id are read above, on the UI thread, so the worker never
            // touches the node itself.
            Thread thread = new Thread(() =>
            {
                ServerClient
                    .CreateRequest("/Actuator/MQTT/DeleteMQTT", mqttId)
                    .Success(_ => { log.Debug("异步模块成功删除MQTT"); })
                    .Error(ex => { log.Error(ex, "异步模块未能成功删除MQTT"); })
                    .Request();
                // The refresh is marshalled to the UI thread through RootGUI. It runs after
                // Request returns, whether the delete succeeded or failed.
                GUIStack.RootGUI.Invoke(new MethodInvoker(() =>
                {
                    if (parentNode != null)
                    {
                        // Only a parent that implements IMQTTHubTreeNode is refreshed, and
                        // BeginUpdate and EndUpdate hold back redrawing while FlushMQTT runs.
                        IMQTTHubTreeNode mqttHubNode = parentNode as IMQTTHubTreeNode;
                        if (mqttHubNode != null)
                        {
                            if (treeView != null) treeView.BeginUpdate();
                            mqttHubNode.FlushMQTT();
                            if (treeView != null) treeView.EndUpdate();
                        }
                    }                    
                }));
            });
            thread.Start();
        }

        // 构造方法
        public MQTTTreeNode()
        {

            // ---------- 语言初始化 ----------
            string editMQTTText = TATKConfiguration.LanguageHelper.Translate("${MQTT.GUI.Button.Edit}");
            string deleteMQTTText = TATKConfiguration.LanguageHelper.Translate("${MQTT.GUI.Button.Delete}");

            // ---------- 树节点初始化 ----------
            Name = "MQTTNode";
            Text = "MQTT";
            IsFolder = false;
            CollapseImageKey = "MQTT";
            ExpandImageKey = "MQTT";
            ImageKey = "MQTT";
            SelectedImageKey = "MQTT";

            // ---------- 上下文菜单初始化 ----------
            ContextMenuStrip = new ContextMenuStrip();

            EditMQTTButton = new ToolStripMenuItem();
            EditMQTTButton.Text = editMQTTText;
            EditMQTTButton.Click += EditButton_Click;

            DeleteMQTTButton = new ToolStripMenuItem();
            DeleteMQTTButton.Text = deleteMQTTText;
            DeleteMQTTButton.Click += DeleteButton_Click;

            ContextMenuStrip.Items.AddRange(new ToolStripItem[] {
                EditMQTTButton,
                DeleteMQTTButton
            });

        }

        // 编辑按钮点击事件
        private void EditButton_Click(object sender, EventArgs e)
        {
            log.Debug("编辑MQTT...");
            // A click that arrives while ShieldEvent is set is dropped, but both log lines are
            // still written.
            if (!ShieldEvent)
            {
                ShieldEvent = true;
                OnEditMQTT();
                ShieldEvent = false;
            }
            log.Debug("编辑完成");
        }

        // 删除按钮点击事件
        private void DeleteButton_Click(object sender, EventArgs e)
        {
            log.Debug("删除MQTT...");
            // OnDeleteMQTT returns once the worker has started. The flag is therefore cleared
            // before the server has answered, and a second delete can be started.
            if (!ShieldEvent)
            {
                ShieldEvent = true;
                OnDeleteMQTT();
                ShieldEvent = false;
            }
            log.Debug("删除完成");
        }

    }

}
