/*
 * Base tree node for a single device, whose Tag holds the device JToken and whose text is the
 * device Name. It creates edit and delete menu items, which the derived nodes in P500TRExplorerGUI
 * add to their context menus. Editing opens P500UpdatePLCDevicePageForm modally, then reloads the
 * device by Id from the PLC query or, failing that, the ModbusRTU query, and re-renders. Deleting
 * asks the user to confirm, sends the delete request on a worker thread and then refreshes the
 * parent hub on the UI thread.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using NLog;
using System;
using System.Windows.Forms;
using TorvoLin;
using Newtonsoft.Json.Linq;
using TorvoLin.Common.TATK;

namespace PelmeDor.P500.GUI
{
    public abstract class P500PLCDeviceTreeNode : TRTreeNode, IAppUI, IAppUIRender, IAppUICloser
    {
        [AppResource]
        public IAppSession AppSession;
        [AppResource]
        public IEventServerClient ServerClient;
        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper ;
        [AppResource("GUIStack")]
        public IGUIStack GUIStack;

        protected ToolStripMenuItem EditDeviceButton;
        protected ToolStripMenuItem DeleteDeviceButton;

        /// <summary>
        /// Called by the hub after tagging the node and again after an edit reloads the device; a
        /// null Tag leaves the text unchanged, which starts as "PLC Device".
        /// </summary>
        public virtual void RenderUI()
        {
            JToken deviceJToken = Tag as JToken;
            if (deviceJToken != null)
            {
                string Name = deviceJToken.Value<string>("Name");
                Text = Name;
            }
        }
        /// <summary>
        /// The hub calls this on every child before clearing its nodes in FlushDeviceList.
        /// </summary>
        public virtual void CloseUI()
        {
            AppSession = null;
            ServerClient = null;
            LanguageHelper = null;
            GUIStack = null;
        }
        public override void OnDoubleClick()
        {
            ShowEditDevice();
        }

        /// <summary>
        /// The Edit and Delete items are only created here; the derived constructors, which run
        /// after this one, add them to ContextMenuStrip.
        /// </summary>
        public P500PLCDeviceTreeNode()
        {
            string EditName = TATKConfiguration.LanguageHelper.Translate("${PLC.GUI.Button.Edit}");
            string DeleteName = TATKConfiguration.LanguageHelper.Translate("${PLC.GUI.Button.Delete}");
            Name = "PLCDeviceNode";
            Text = "PLC Device";
            IsFolder = false;
            CollapseImageKey = "PLCDevice";
            ExpandImageKey = "PLCDevice";
            ImageKey = "PLCDevice";
            SelectedImageKey = "PLCDevice";
            ContextMenuStrip = new ContextMenuStrip();
            EditDeviceButton = new ToolStripMenuItem();
            EditDeviceButton.Text = EditName;
            EditDeviceButton.Click += EditDeviceButton_Click;
            DeleteDeviceButton = new ToolStripMenuItem();
            DeleteDeviceButton.Text = DeleteName;
            DeleteDeviceButton.Click += DeleteDeviceButton_Click;

        }

        private void ShowEditDevice()
        {
            // Shared by double-click and the edit menu item. The edit form gets the current Tag,
            // and the device is re-read after ShowDialog returns, whether the edit was saved or
            // cancelled.
            JToken deviceJToken = Tag as JToken;
            if (deviceJToken != null)
            {                
                 string deviceId0 = deviceJToken.Value<string>("Id");
                 P500UpdatePLCDevicePageForm p500UpdatePLCDevicePageForm =
                        AppSession.GetAppBean("P500UpdatePLCDevicePageForm")
                            .GetValue<P500UpdatePLCDevicePageForm>();
                 p500UpdatePLCDevicePageForm.Tag = deviceJToken;
                 p500UpdatePLCDevicePageForm.ShowDialog(GUIStack.Peek());
                
                 
                log.Debug("调用数据库模块获取PLC设备");
                // Cleared first so that only a successful answer from one of the two queries can
                // replace Tag.
                deviceJToken = null;
                ServerClient.CreateRequest("/PLC/GetDevice", deviceId0)
                    .Success(deviceObject =>
                    {
                        log.Debug("数据库模块成功获取PLC设备");
                        deviceJToken = deviceObject as JToken;
                    })
                    .Error(ex =>
                    {
                        log.Error(ex, "数据库模块未能成功获取PLC设备");
                    })
                    .Request();

                // A null after the PLC query, whether from an error or a null answer, falls
                // through to the ModbusRTU query with the same Id.
                if (deviceJToken == null)
                {

                    ServerClient.CreateRequest("/ModbusRTU/GetDevice", deviceId0)
                        .Success(deviceObject =>
                        {
                            log.Debug("数据库模块成功获取ModbusRTU设备");
                            deviceJToken = deviceObject as JToken;
                        })
                        .Error(ex =>
                        {
                            log.Error(ex, "数据库模块未能成功获取ModbusRTU设备");
                        })
                        .Request();
                }


                // When neither query returns the device, the node keeps its old Tag and text.
                if (deviceJToken == null)
                {
                    log.Error($"无法获取PLC设备：{deviceId0}");
                    return;
                }
                    
            
                Tag = deviceJToken;
                RenderUI();
                
            }


        }
        private void DeleteDeviceButton_Click(object sender, EventArgs e)
        {
            string question = LanguageHelper.Translate("${PLC.GUI.Question.DeleteDeviceByName}");

            string messageType = LanguageHelper.Translate("${PLC.MessageType.Question}");
            
            log.Debug("删除PLC设备的按钮点击事件...");
            JToken deviceInfo = Tag as JToken;
            if(deviceInfo != null)
            {
                string deviceName = deviceInfo.Value<string>("Name");
                // deviceName fills the format placeholder in the translated question.
                string data = string.Format(question, deviceName);
                DialogResult dr = MessageBox.Show(GUIStack.Peek(), data, messageType, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if(dr == DialogResult.Yes)
                {
                    // Id and Parent are read here on the UI thread and captured, because the
                    // worker thread runs after this handler has returned.
                    string deviceId = deviceInfo.Value<string>("Id");
                    TreeNode parentNode = Parent;
                    log.Debug("调用异步任务模块删除P500PLC设备");
                    // The delete request runs on a new thread, and the parent hub is then
                    // refreshed through Invoke on the root GUI, so the tree nodes are changed on
                    // the UI thread. The refresh runs whether the delete succeeded or failed, and
                    // the completion log line below can be written before the thread finishes.
                    new System.Threading.Thread(() =>
                    {
                        ServerClient.CreateRequest("/Actuator/P500PLC/DeleteDevice", deviceId)
                            .Success(_ =>
                            {
                                log.Debug("异步任务模块成功删除P500PLC设备");
                            })
                            .Error(ex =>
                            {
                                log.Error(ex, "异步任务模块未能成功删除P500PLC设备");
                            })
                            .Request();
                        GUIStack.RootGUI.Invoke(new MethodInvoker(() =>
                        {
                            if (parentNode != null)
                            {
                                P500PLCDeviceHubTreeNode p500PlcDeviceHubTreeNode = parentNode as P500PLCDeviceHubTreeNode;
                                if (p500PlcDeviceHubTreeNode != null)
                                {
                                    p500PlcDeviceHubTreeNode.FlushDeviceList();
                                    p500PlcDeviceHubTreeNode.Expand();
                                }
                            }
                        }));
                    }).Start();
                   
                }
            }
            log.Debug("事件完成");

        }

        private void EditDeviceButton_Click(object sender, EventArgs e)
        {
            ShowEditDevice();
        }

        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();


    }
}
