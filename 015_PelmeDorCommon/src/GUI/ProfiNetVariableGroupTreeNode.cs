/*
 * Tree node for one PROFINET variable group, with a context menu for editing the group and for
 * opening its variable list. RenderUI only sets the caption from the group JSON in Tag; OnClick
 * and OnDoubleClick each fetch the current group by its Id before using it, the first to show
 * ProfiNetVariableBrowsePageControl in the explorer, the second to open
 * ProfiNetVariableGroupEditPageForm as a modal dialog. Initialization must run after the
 * constructor, since it fills the menu the constructor creates. ShieldEvent keeps the handlers
 * from overlapping, and EditButton_Click reuses OnDoubleClick so it shares the same guard.
 */
using System;
using System.Windows.Forms;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using TorvoLin;

namespace PelmeDor.Common.GUI
{
    [AppUI(Name = "ProfiNetVariableGroupTreeNode", Type = typeof(ProfiNetVariableGroupTreeNode))]
    [Obsolete]
    public class ProfiNetVariableGroupTreeNode : TRTreeNode, IAppUI, IAppInitializable
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient = null;
        [AppResource]
        public IAppSession AppSession = null;
        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper = null;
        [AppResource("GUIStack")]
        public IGUIStack GUIStack = null;

        [AppResource("ProfiNetVariableBrowsePageControl")]
        public ProfiNetVariableBrowsePageControl PageControl = null;        

        /// <summary>
        /// Set while RenderUI or a handler runs; OnClick, OnDoubleClick and
        /// VariableListButton_Click return at once while it is true.
        /// </summary>
        private bool ShieldEvent = false;

        public ProfiNetVariableGroupTreeNode()
        {
            IsFolder = false;
            ExpandImageKey = "ProfiNetVariableGroup";
            CollapseImageKey = "ProfiNetVariableGroup";
            ImageKey = "ProfiNetVariableGroup";
            SelectedImageKey = "ProfiNetVariableGroup";
            Text = "ProfiNet Variable Group";
            // The menu starts empty; Initialization adds its two items.
            this.ContextMenuStrip = new ContextMenuStrip();           
        }

        #region --TreeNodeEventHandler
        public override void OnClick()
        {
            if (ShieldEvent == true)
            {
                return;
            }

            ShieldEvent = true;
            JToken tmpJToken = Tag as JToken;
            if (tmpJToken == null)
            {
                goto Out1;
            }

            string groupId = tmpJToken.Value<string>("Id");

            log.Debug("调用业务模块获取PROFINET变量分组");
            JToken groupJToken = null;
            // The group is only used if Success runs within Request() with a JToken; otherwise the
            // failure is logged and nothing is shown.
            ServerClient.CreateRequest("/Business/ProfiNet/Variable/GetGroup", groupId)
                .Success((Object groupObject) => {
                    log.Debug("业务模块成功获取PROFINET变量分组");
                    groupJToken = groupObject as JToken;
                })
                .Error((Exception ex) => {
                    log.Error(ex, "业务模块未能成功获取PROFINET变量分组");
                })
                .Request();

            if (groupJToken == null)
            {
                log.Error("无法获取PROFINET变量分组");
                goto Out2;
            }

            BaseTRExplorer tmpTRExplorer
                = AppSession.GetAppBean("TRExplorer").GetValue<BaseTRExplorer>();            

            // The page control is given the fetched group rather than the node's Tag, so it shows
            // what the business request just returned.
            PageControl.Tag = groupJToken;
            PageControl.RenderUI();
            PageControl.Dock = DockStyle.Fill;            
            tmpTRExplorer.ShowControl(PageControl);

            Out2:

            Out1:
            
            ShieldEvent = false;
        }

        public override void OnDoubleClick()
        {
            if (ShieldEvent == true)
            {
                return;
            }

            ShieldEvent = true;            
            JToken tmpJToken = Tag as JToken;
            if (tmpJToken == null)
            {
                goto Out1;
            }

            string groupId = tmpJToken.Value<string>("Id");

            log.Debug("调用业务模块获取PROFINET变量分组");
            JToken groupJToken = null;
            // Fetches the group again as in OnClick, so the edit form starts from the data just
            // returned, not the tree's copy.
            ServerClient.CreateRequest("/Business/ProfiNet/Variable/GetGroup", groupId)
                .Success((Object groupObject) => {
                    log.Debug("业务模块成功获取PROFINET变量分组");
                    groupJToken = groupObject as JToken;
                })
                .Error((Exception ex) => {
                    log.Error(ex, "业务模块未能成功获取PROFINET变量分组");
                })
                .Request();

            if (groupJToken == null)
            {
                log.Error("无法获取PROFINET变量分组");
                goto Out2;
            }

            ProfiNetVariableGroupEditPageForm tmpProfiNetVariableGroupEditPageForm
                = AppSession.GetAppBean("ProfiNetVariableGroupEditPageForm").GetValue<ProfiNetVariableGroupEditPageForm>();

            tmpProfiNetVariableGroupEditPageForm.Tag = groupJToken;
            // ShowDialog blocks until the form closes, so ShieldEvent stays set for the whole
            // edit; the form itself fetches the group again by the Id in this Tag.
            tmpProfiNetVariableGroupEditPageForm.ShowDialog(GUIStack.Peek());

            Out2:

            Out1:

            ShieldEvent = false;
        }
        #endregion  

        #region --MenuEventHandler
        private void VariableListButton_Click(Object sender, EventArgs e)
        {
            if (ShieldEvent == true)
            {
                return;
            }

            ShieldEvent = true;            
            JToken tmpJToken = Tag as JToken;
            if (tmpJToken == null)
            {
                goto Out1;
            }

            ProfiNetVariableEditPageForm tmpProfiNetVariableEditPageForm
                = AppSession.GetAppBean("ProfiNetVariableEditPageForm").GetValue<ProfiNetVariableEditPageForm>();

            // Unlike the edit path, the variable list form gets this node's own Tag without a new
            // request.
            tmpProfiNetVariableEditPageForm.Tag = tmpJToken;
            tmpProfiNetVariableEditPageForm.ShowDialog(GUIStack.Peek());
            
            Out1:

            ShieldEvent = false;
        }

        private void EditButton_Click(Object sender, EventArgs e)
        {
            // Editing from the menu reuses the double-click path, including its fetch and its
            // ShieldEvent guard.
            OnDoubleClick();
        }
        #endregion  

        #region --IAppUI
        public void Initialization()
        {            
            // Menu captions are translated here, so LanguageHelper must be injected before
            // Initialization runs.
            string edit = LanguageHelper.Translate("${ProfiNet.GUI.Button.Variable.Group.Edit}");
            string list = LanguageHelper.Translate("${ProfiNet.GUI.Button.Variable.Group.Variables}");

            ToolStripMenuItem editToolStripMenuItem = new ToolStripMenuItem();
            editToolStripMenuItem.Text = edit;
            editToolStripMenuItem.Image = ProfiNetResource.Edit;
            editToolStripMenuItem.Click += EditButton_Click;
            ToolStripMenuItem listToolStripMenuItem = new ToolStripMenuItem();
            listToolStripMenuItem.Text = list;
            listToolStripMenuItem.Image = ProfiNetResource.List;
            listToolStripMenuItem.Click += VariableListButton_Click;

            ContextMenuStrip.Items.AddRange(new ToolStripItem[] { editToolStripMenuItem, listToolStripMenuItem });
        }

        public void RenderUI()
        {
            ShieldEvent = true;
            JToken tmpJToken = Tag as JToken;
            if (tmpJToken == null)
            {
                goto Out1;
            }

            // TabName from the group JSON becomes the caption, replacing the default text set in
            // the constructor; with no Tag the default stays.
            string text
                = tmpJToken.Value<string>("TabName");

            Text = text;

            Out1:
            ShieldEvent = false;
        }

        public void CloseUI()
        {
            // The page control is closed and released; the menu items stay attached to
            // ContextMenuStrip.
            if (PageControl != null)
            {
                PageControl.CloseUI();
                PageControl = null;
            }

            AppSession = null;
            ServerClient = null;
            GUIStack = null;
        }
        #endregion  
    }
}
