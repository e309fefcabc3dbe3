/*
 * Builds the tree node for one MQTT hub and shows under it the MQTT configuration stored for that
 * hub. When the hub has no configuration, the user can add one from a hardware list. The hub's
 * JSON in Tag supplies the Id, which is used to fetch the stored MQTT and becomes the ParentId of
 * a new one. RenderUI loads the child through FlushMQTT, and BeforeShowCMS rebuilds the add
 * submenu. Picking a submenu entry opens the add form for that entry's type and reloads the child
 * afterwards.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Mimevan.Tools.UI.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.App.Local;
using Newtonsoft.Json;
using NLog;
using PelmeDor;
using TorvoLin;
using static TorvoLin.Common.TATK.TATKConfiguration;

namespace PelmeDor.Common.GUI
{
    [AppUI(Name = "MQTTHubTreeNode", Type = typeof(MQTTHubTreeNode))]
    public class MQTTHubTreeNode : TRTreeNode, IAppUI, IAppUIRender, IAppUICloser, IMQTTHubTreeNode
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Injected services. FlushMQTT, FlushHardwareMQTTList and the click handler dereference
        /// them, so none of these may run after CloseUI sets them to null.
        /// </summary>
        [AppResource] public IEventServerClient ServerClient;

        [AppResource] public IAppSession AppSession;

        [AppResource("GUIStack")] public IGUIStack GUIStack;


        /// <summary>
        /// The only context menu entry. Its drop-down is rebuilt from the hardware list each time
        /// the menu is prepared, and it stays empty and disabled while the hub already has an MQTT
        /// child.
        /// </summary>
        protected ToolStripMenuItem AddMQTTButton;

        public void RenderUI()
        {
            FlushMQTT();
        }

        public void CloseUI()
        {
            GUIStack = null;
            ServerClient = null;
            AppSession = null;
        }

        /// <summary>
        /// Clicking the hub passes null to the explorer's ShowControl. If the TRExplorer bean
        /// resolves to null, nothing happens.
        /// </summary>
        public override void OnClick()
        {
            BaseTRExplorer explorer = AppSession.GetAppBean("TRExplorer").GetValue<BaseTRExplorer>();
            if (explorer != null)
            {
                explorer.ShowControl(null);
            }
        }

        public override void BeforeShowCMS()
        {
            FlushHardwareMQTTList();
        }

        /// <summary>
        /// Sets fixed text, name and image keys, and creates the context menu with the add entry.
        /// The entry's label comes from a translation key, and FlushHardwareMQTTList fills its
        /// children later.
        /// </summary>
        public MQTTHubTreeNode()
        {
            String addMjbxHint = LanguageHelper.Translate("${MQTT.GUI.AddMQTT}");
            this.IsFolder = false;
            this.ExpandImageKey = "MQTT";
            this.CollapseImageKey = "MQTT";
            this.ImageKey = "MQTT";
            this.SelectedImageKey = "MQTT";
            this.Text = "MQTT";
            this.Name = "MQTTRootNode";
            this.ContextMenuStrip = new ContextMenuStrip();
            AddMQTTButton = new ToolStripMenuItem();
            AddMQTTButton.Text = addMjbxHint;
            this.ContextMenuStrip.Items.Add(AddMQTTButton);
        }

        /// <summary>
        /// Reloads the children from the server: it closes and discards the current children, then
        /// adds at most one MQTTTreeNode for the hub's stored MQTT. If Tag holds no JToken, the hub
        /// is left empty.
        /// </summary>
        public void FlushMQTT()
        {
            log.Debug("刷新MQTT...");
            if (this.Nodes != null && this.Nodes.Count > 0)
            {
                foreach (var n in this.Nodes)
                {
                    MQTTTreeNode mqttTreeNode = n as MQTTTreeNode;
                    if (mqttTreeNode != null)
                    {
                        mqttTreeNode.CloseUI();
                    }
                }
            }

            this.Nodes.Clear();
            Newtonsoft.Json.Linq.JToken jToken = this.Tag as Newtonsoft.Json.Linq.JToken;
            if (jToken != null)
            {
                String id = jToken.Value<String>("Id");

                log.Debug("调用数据库模块获取MQTT");
                Newtonsoft.Json.Linq.JToken mqttJToken = null;
                // mqttJToken stays null unless the Success callback sets it, and it is read once
                // Request() returns. An error or a non-JToken result leaves the hub without a
                // child.
                ServerClient.CreateRequest("/MQTT/GetMQTTByParentId", id)
                            .Success(o =>
                            {
                                log.Debug("数据库模块成功获取MQTT");
                                mqttJToken = o as Newtonsoft.Json.Linq.JToken;
                            })
                            .Error(ex =>
                            {
                                log.Error(ex, "数据库模块未能成功获取MQTT");
                            }).Request();

                if (mqttJToken != null)
                {
                    string mqttType = mqttJToken.Value<String>("MQTTType");
                    MQTTTreeNode mqttTreeNode = null;
                    // The MQTTType string picks which tree node bean shows the record. For
                    // example, an Azure record gets the AzureMQTTTreeNode bean, while an
                    // unrecognised type adds no child.
                    if (mqttType == MQTTTypeEnum.OneNet)
                    {
                        mqttTreeNode = AppSession.GetAppBean("OneNetMQTTTreeNode").GetValue<MQTTTreeNode>();
                    }
                    else if (mqttType == MQTTTypeEnum.Aliyun)
                    {
                        mqttTreeNode = AppSession.GetAppBean("AliyunMQTTTreeNode").GetValue<MQTTTreeNode>();
                    }
                    else if (mqttType == MQTTTypeEnum.Azure)
                    {
                        mqttTreeNode = AppSession.GetAppBean("AzureMQTTTreeNode").GetValue<MQTTTreeNode>();
                    }
                    else if (mqttType == MQTTTypeEnum.Zallanex)
                    {
                        mqttTreeNode = AppSession.GetAppBean("ZallanexMQTTTreeNode").GetValue<MQTTTreeNode>();
                    }
                    else if (mqttType == MQTTTypeEnum.Sytavik)
                    {
                        mqttTreeNode = AppSession.GetAppBean("SytavikMQTTTreeNode").GetValue<MQTTTreeNode>();
                    }
                    else
                    {
                        mqttTreeNode = null;
                    }

                    if (mqttTreeNode != null)
                    {
                        mqttTreeNode.Tag = mqttJToken;
                        mqttTreeNode.RenderUI();

                        this.Nodes.Add(mqttTreeNode);
                        mqttTreeNode.ExpandAll();
                    }
                }
            }

            log.Debug("加载完成");
        }

        /// <summary>
        /// Prepares the add submenu. If any child is present, the entry is disabled and no request
        /// is made. Otherwise, each name from the hardware list becomes a submenu item.
        /// </summary>
        private void FlushHardwareMQTTList()
        {
            AddMQTTButton.DropDownItems.Clear();

            int count = this.Nodes.Count;
            if (count != 0)
            {
                AddMQTTButton.Enabled = false;
                return;
            }

            AddMQTTButton.Enabled = true;

            log.Debug("调用硬件模块获取MQTT列表");
            Newtonsoft.Json.Linq.JArray mqttJArray = null;
            ServerClient.CreateRequest("/Hardware/MQTT/GetMQTTList", null)
                        .Success(o =>
                        {
                            log.Debug("硬件模块成功获取MQTT列表");
                            mqttJArray = o as Newtonsoft.Json.Linq.JArray;
                        })
                        .Error(ex =>
                        {
                            log.Error(ex, "硬件模块未能成功获取MQTT列表");
                        }).Request();

            if (mqttJArray != null && mqttJArray.Count > 0)
            {
                // The hardware list is read as an array of strings. For example, ["A","B"] yields
                // two items labelled A and B, both wired to the same click handler.
                List<String> nameList = mqttJArray.ToObject<List<String>>();
                if (nameList != null && nameList.Count > 0)
                {
                    foreach (String name in nameList)
                    {
                        ToolStripMenuItem hardwerMQTTButton = new ToolStripMenuItem();
                        hardwerMQTTButton.Text = name;
                        hardwerMQTTButton.Click += HardwareMQTTButton_Click;
                        AddMQTTButton.DropDownItems.Add(hardwerMQTTButton);
                    }
                }
            }
        }

        /// <summary>
        /// Handles a pick from the submenu. The item's text is the name sent to the hardware
        /// module, and the returned record becomes the data of the add form.
        /// </summary>
        private void HardwareMQTTButton_Click(object sender, EventArgs e)
        {
            var attachObj = sender as ToolStripMenuItem;
            if (attachObj != null)
            {
                string mqttName = attachObj.Text;
                log.Debug("调用硬件模块获取MQTT");
                Newtonsoft.Json.Linq.JToken mqttJToken = null;
                ServerClient.CreateRequest("/Hardware/MQTT/GetMQTTByName", mqttName)
                            .Success(o =>
                            {
                                log.Debug("硬件模块成功获取MQTT");
                                mqttJToken = o as Newtonsoft.Json.Linq.JToken;
                            })
                            .Error(ex =>
                            {
                                log.Error(ex, "硬件模块无法获取获取MQTT");
                            }).Request();

                if (mqttJToken != null)
                {
                    Newtonsoft.Json.Linq.JToken jToken = this.Tag as Newtonsoft.Json.Linq.JToken;
                    if (jToken != null)
                    {
                        string id = jToken.Value<String>("Id");
                        // The hub's Id is written into the record as ParentId, so the saved MQTT
                        // belongs to this hub. If Tag holds no JToken, no form opens.
                        mqttJToken["ParentId"] = id;

                        string mqttType = mqttJToken.Value<String>("MQTTType");
                        Form form = null;
                        // Form selection mirrors the tree node selection in FlushMQTT, with one
                        // add form per MQTTType. An unrecognised type opens nothing.
                        if (mqttType == MQTTTypeEnum.OneNet)
                        {
                            form = AppSession.GetAppBean("AddOneNetMQTTPageForm").GetValue<AddOneNetMQTTPageForm>();
                        }
                        else if (mqttType == MQTTTypeEnum.Aliyun)
                        {
                            form = AppSession.GetAppBean("AddAliyunMQTTPageForm").GetValue<AddAliyunMQTTPageForm>();
                        }
                        else if (mqttType == MQTTTypeEnum.Azure)
                        {
                            form = AppSession.GetAppBean("AddAzureMQTTPageForm").GetValue<AddAzureMQTTPageForm>();
                        }
                        else if (mqttType == MQTTTypeEnum.Zallanex)
                        {
                            form = AppSession.GetAppBean("AddZallanexMQTTPageForm").GetValue<AddZallanexMQTTPageForm>();
                        }
                        else if (mqttType == MQTTTypeEnum.Sytavik)
                        {
                            form = AppSession.GetAppBean("AddSytavikMQTTPageForm").GetValue<AddSytavikMQTTPageForm>();
                        }
                        else
                        {
                            form = null;
                        }

                        if (form != null)
                        {
                            form.Tag = mqttJToken;
                            // ShowDialog blocks until the form closes. The tree is reloaded
                            // afterwards whatever the dialog result, and BeginUpdate/EndUpdate
                            // make the clear and re-add repaint only once.
                            form.ShowDialog(GUIStack.Peek());

                            this.TreeView.BeginUpdate();
                            this.FlushMQTT();
                            this.ExpandAll();
                            this.TreeView.EndUpdate();
                        }
                    }
                }
            }
        }


    }
}
