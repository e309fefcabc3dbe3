/*
 * Acts as an abstract tree node for a single PLC device; its Tag holds the device token, and its
 * text is the token's "Name". Double-click and the Edit item both open UpdatePLCDevicePageForm
 * modally, fetch the device again by "Id" and re-render the node. Delete asks for confirmation and
 * then sends "/Actuator/PLC/DeleteDevice" on a new thread. After that request returns, the thread
 * marshals back to the UI thread so the parent PLCDeviceHubTreeNode can rebuild its children.
 */
using Mimevan.Tools;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Threading;
using System.Windows.Forms;
using TorvoLin;
using TorvoLin.Common.TATK;

namespace PelmeDor.Common.GUI
{
    public abstract class PLCDeviceTreeNode
        : TRTreeNode, IAppUI, IAppUIRender, IAppUICloser
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IAppSession AppSession;

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;

        [AppResource("GUIStack")]
        public IGUIStack GUIStack;

        /// <summary>
        /// Both items are created in the constructor with their click handlers attached.
        /// </summary>
        protected ToolStripMenuItem EditDeviceButton;
        protected ToolStripMenuItem DeleteDeviceButton;

        public virtual void RenderUI()
        {
            // Text is updated only when Tag holds a token; otherwise it keeps the "PLC Device"
            // text set in the constructor.
            JToken nodeJToken = this.Tag as JToken;
            if (null != nodeJToken)
            {
                string nodeText = nodeJToken.Value<string>("Name");
                Text = nodeText;
            }
        }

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

        public PLCDeviceTreeNode()
        {
            // The constructor uses the static TATKConfiguration helper; the injected
            // LanguageHelper is used only in DeleteDeviceButton_Click.
            string editButtonText = TATKConfiguration.LanguageHelper.Translate("${PLC.GUI.Button.Edit}");
            string deleteButtonText = TATKConfiguration.LanguageHelper.Translate("${PLC.GUI.Button.Delete}");

            this.Name = "PLCDeviceNode";
            this.Text = "PLC Device";
            this.IsFolder = false;
            this.CollapseImageKey = "PLCDevice";
            this.ExpandImageKey = "PLCDevice";
            this.ImageKey = "PLCDevice";
            this.SelectedImageKey = "PLCDevice";

            this.ContextMenuStrip = new ContextMenuStrip();

            EditDeviceButton = new ToolStripMenuItem();
            EditDeviceButton.Text = editButtonText;
            EditDeviceButton.Click += EditDeviceButton_Click;

            DeleteDeviceButton = new ToolStripMenuItem();
            DeleteDeviceButton.Text = deleteButtonText;
            DeleteDeviceButton.Click += DeleteDeviceButton_Click;
        }

        private void ShowEditDevice()
        {
            JToken deviceJToken = this.Tag as JToken;
            if (null != deviceJToken)
            {
                string deviceId = deviceJToken.Value<string>("Id");
                UpdatePLCDevicePageForm updatePLCDevicePage = AppSession.GetAppBean("UpdatePLCDevicePageForm").GetValue<UpdatePLCDevicePageForm>();
                updatePLCDevicePage.Tag = deviceJToken;
                updatePLCDevicePage.ShowDialog(GUIStack.Peek());

                log.Debug("调用数据库模块获取PLC设备");
                // Cleared so that a failed fetch is detected below, and the node keeps its old Tag
                // and text.
                deviceJToken = null;
                ServerClient.CreateRequest("/PLC/GetDevice", deviceId)
                    .Success((deviceObject) =>
                    {
                        log.Debug("数据库模块成功获取PLC设备");
                        deviceJToken = deviceObject as JToken;
                    }).Error((ex) =>
                    {
                        log.Error(ex, "数据库模块未能成功获取PLC设备");
                    })
                    .Request();

                if (null == deviceJToken)
                {
                    log.Error("无法获取PLC设备：" + deviceId);
                    return;//could not get the device!
                }

                // The fresh token replaces Tag before RenderUI, so the node text shows any name
                // change made in the form.
                this.Tag = deviceJToken;//re-set the tag
                RenderUI();//refresh the UI
            }
        }

        private void DeleteDeviceButton_Click(object sender, EventArgs e)
        {
            string deleteDeviceTip = LanguageHelper.Translate("${PLC.GUI.Question.DeleteDeviceByName}");
            string questionMessageTitle = LanguageHelper.Translate("${PLC.MessageType.Question}");

            log.Debug("删除PLC设备的按钮点击事件...");

            JToken deviceJToken = this.Tag as JToken;
            if (null != deviceJToken)
            {
                string deviceName = deviceJToken.Value<string>("Name");
                // The translated text is used as a format string, and the device name fills its
                // placeholder.
                string deviceTip = string.Format(deleteDeviceTip, deviceName);
                DialogResult dr = MessageBox.Show(GUIStack.Peek(), deviceTip, questionMessageTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (DialogResult.Yes == dr)
                {
                    string deviceId = deviceJToken.Value<string>("Id");
                    // Read on the UI thread before the worker starts, because the parent's refresh
                    // closes this node and rebuilds its children.
                    TreeNode parentNode = this.Parent;

                    log.Debug("调用异步任务模块删除PLC设备");
                    // The delete request runs off the UI thread, so the tree stays responsive
                    // while it is in progress.
                    Thread thread = new Thread(() =>
                    {
                        ServerClient.CreateRequest("/Actuator/PLC/DeleteDevice", deviceId)
                            .Success((_) =>
                            {
                                log.Debug("异步任务模块成功删除PLC设备");
                            }).Error((ex) =>
                            {
                                log.Error(ex, "异步任务模块未能成功删除PLC设备");
                            })
                            .Request();

                        // Invoke runs the refresh on the UI thread after Request returns, whether
                        // the delete succeeded or failed, because tree nodes must be changed on
                        // the thread that owns the control.
                        GUIStack.RootGUI.Invoke(new MethodInvoker(() =>
                        {
                            if (null != parentNode)
                            {
                                // Only a PLCDeviceHubTreeNode parent is refreshed; for any other
                                // parent, or no parent, nothing is reloaded.
                                PLCDeviceHubTreeNode deviceHubNode = parentNode as PLCDeviceHubTreeNode;
                                if (null != deviceHubNode)
                                {
                                    deviceHubNode.FlushDeviceList();
                                    deviceHubNode.Expand();
                                }
                            }
                        }));
                    });
                    thread.Start();
                }
            }
            log.Debug("事件完成");
        }

        private void EditDeviceButton_Click(object sender, EventArgs e)
        {
            ShowEditDevice();
        }

    }
}
