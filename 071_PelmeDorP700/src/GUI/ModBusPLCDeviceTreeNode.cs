/*
 * Tree node for one Modbus PLC device. Its JToken Tag is filled by the parent port's
 * FlushDeviceList and supplies the device's Name and Id. The context menu opens the device edit
 * dialog or the variable list dialog, or deletes the device. Delete first asks the server's
 * BeforeDeleteGroupJudge whether to stop, then sends DeleteDevice with the Id and has the parent
 * ModBusCOMPortTreeNode rebuild and expand its device list. Edit also rebuilds the parent after
 * its dialog closes. CloseUI only drops the injected references.
 */
using System;
using System.Drawing;
using Mimevan.Tools.App;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System.Windows.Forms;
using PelmeDor;
using TorvoLin;
using TorvoLin.Common.TATK;

namespace PelmeDor.P700.GUI
{
    [AppUI(Name = "ModBusPLCDeviceTreeNode", Type = typeof(ModBusPLCDeviceTreeNode))]
    public class ModBusPLCDeviceTreeNode:TRTreeNode, IAppUI, IAppUIRender, IAppUICloser
    {
        [AppResource]
        public IEventServerClient ServerClient;
        [AppResource]
        public IAppSession AppSession;
        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;
        [AppResource("GUIStack")]
        public IGUIStack GUIStack;

        public ModBusPLCDeviceTreeNode()
        {
            // Menu texts use the static helper; the injected LanguageHelper field is not read
            // anywhere in this class.
            string editMenuItemText = TorvoLin.Common.TATK.TATKConfiguration.LanguageHelper.Translate("${P700.GUI.Button.Edit}");
            string variableListMenuItemText = TorvoLin.Common.TATK.TATKConfiguration.LanguageHelper.Translate("${P700.GUI.Button.Variables}");
            string deleteDeviceMenuItemText = TorvoLin.Common.TATK.TATKConfiguration.LanguageHelper.Translate("${P700.GUI.Button.Delete}");
            ContextMenuStrip = new ContextMenuStrip();
            ToolStripMenuItem edit = new ToolStripMenuItem();
            edit.Text = editMenuItemText;
            edit.Image = PelmeDor.P700.P700CPUResource.Machine;
            edit.Click += new EventHandler(EditButton_Click);

            ToolStripMenuItem variableList = new ToolStripMenuItem();
            variableList.Text = variableListMenuItemText;
            variableList.Image = PelmeDor.P700.P700CPUResource.List;
            variableList.Click += new EventHandler(VariableListButton_Click);

            ToolStripMenuItem delete = new ToolStripMenuItem();
            delete.Text = deleteDeviceMenuItemText;
            delete.Image = PelmeDor.P700.P700CPUResource.Delete;
            delete.Click += new EventHandler(DeleteButton_Click);

            ContextMenuStrip.Items.AddRange(new ToolStripItem[] {
                edit, variableList, delete});
            IsFolder = false;
            ExpandImageKey = "PLCDevice";
            CollapseImageKey = "PLCDevice";
            ImageKey = "PLCDevice";
            SelectedImageKey = "PLCDevice";
            Text = "PLC Device";
        }

        /// <summary>
        /// As for the port node, the explorer is given null rather than a device page.
        /// </summary>
        public override void OnClick()
        {
            BaseTRExplorer explorer = AppSession.GetAppBean("BaseTRExplorer").GetValue<BaseTRExplorer>();
            if (explorer != null)
            {
                explorer.ShowControl(null);
            }
        }

        /// <summary>
        /// Only the node text depends on Tag, because a device node never receives children here.
        /// </summary>
        public void RenderUI()
        {
            JToken device = Tag as JToken;
            if (device != null)
            {
                string name = device.Value<string>("Name");
                Text = name;
            }
            else
            {
                Text = "PLC Device";
            }
        }

        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        private void DeleteButton_Click(object sender, EventArgs e)
        {
            log.Debug("删除PLC设备...");
            JToken device = Tag as JToken;
            if (device != null)
            {
                // Starts as false, so a failed judge request lets the deletion go ahead.
                bool isAllClosed = false;
                log.Debug("调用全局变量管理模块判断是否关闭了所有的全局变量表工程单");
                ServerClient.CreateRequest("/Global2/BeforeDeleteGroupJudge", null)
                    .Success((dynamic result) =>
                    {
                        isAllClosed = (bool)result;
                        log.Debug("业务模块成功判断是否关闭了所有的全局变量表工程单");

                    })
                    .Error((Exception ex) =>
                    {
                        log.Error(ex, "业务模块未能成功判断是否关闭了所有的全局变量表工程单");
                    })
                    .Request();
                // A true result abandons the delete with a message box, and no server deletion is
                // requested.
                if (isAllClosed)
                {
                    MessageBox.Show("请先关闭所有打开的全局变量表工程单，然后进行删除操作");
                    return;
                }

                string id = device.Value<string>("Id");
                log.Debug("调用业务模块删除PLC设备");
                // The parent refresh below runs whether this request succeeds or fails, since the
                // Error callback only logs.
                ServerClient.CreateRequest("/Business/PLC/DeleteDevice", id)
                    .Success((dynamic _) =>
                    {
                        log.Debug("业务模块成功删除PLC设备");

                    })
                    .Error((Exception ex) =>
                    {
                        log.Error(ex, "业务模块未能成功删除PLC设备");
                    })
                    .Request();
                // The parent's rebuild calls CloseUI on this node and removes it, so this node's
                // injected fields are null after FlushDeviceList and must not be used past this
                // block.
                ModBusCOMPortTreeNode comPort = Parent as ModBusCOMPortTreeNode;
                if(comPort != null)
                {
                   comPort.TreeView.BeginUpdate();
                    comPort.FlushDeviceList();
                    comPort.Expand();
                    comPort.TreeView.EndUpdate();
                }
            }
            log.Debug("删除完成");
        }

        private void VariableListButton_Click(object sender, EventArgs e)
        {
            JToken device = Tag as JToken;
            if (device != null)
            {
                ModBusPLCVariableListPageForm form = AppSession.GetAppBean("ModBusPLCVariableListPageForm").GetValue<ModBusPLCVariableListPageForm>();
                // Passes the same device token, not a copy made here, to the variable list dialog.
                form.Tag = Tag;
                form.ShowDialog(GUIStack.Peek());
            }
        }

        private void EditButton_Click(object sender, EventArgs e)
        {
            JToken device = Tag as JToken;
            if (device != null)
            {
                // Dialog owned by the top form on GUIStack; it edits the device token it is given.
                ModBusPLCDevicePageForm plcDevice = AppSession.GetAppBean("ModBusPLCDevicePageForm").GetValue<ModBusPLCDevicePageForm>();
                plcDevice.Tag = device;
                plcDevice.ShowDialog(GUIStack.Peek());
                // Expects the parent to be a port node. The parent's rebuild then replaces this
                // node with a fresh one that shows the edited data.
                ModBusCOMPortTreeNode comPort = Parent as ModBusCOMPortTreeNode;
                comPort.TreeView.BeginUpdate();
                comPort.FlushDeviceList();
                comPort.Expand();
                comPort.TreeView.EndUpdate();
            }
        }

        /// <summary>
        /// Only the injected references are dropped; Tag and the context menu are left as they are.
        /// </summary>
        public void CloseUI()
        {
            AppSession = null;
            ServerClient = null;
            LanguageHelper = null;
            GUIStack = null;
        }


    }
}
