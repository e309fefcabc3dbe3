/*
 * A window that lists memory blocks as a tree on the left and shows the selected block's info,
 * diagram and used-space pages in three tabs on the right. Loading the form runs RenderUI, which
 * on a worker thread reads the root Id from the JToken in Tag, fetches that root's blocks from the
 * server and adds a fully rendered MemoryBlockTreeNode for each block to the tree through
 * RootGUI.Invoke. Selecting a node moves that node's prebuilt page controls into the tabs. Closing
 * the form closes the top-level nodes and drops the injected references.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using NLog;
using Newtonsoft.Json.Linq;
using System;
using System.ComponentModel;
using System.Windows.Forms;
using TorvoLin;

namespace PelmeDor.Common.TMMM.GUI
{
   [ToolboxItem(false)]
   [AppUI(Name = "MemoryDebugBrowserForm", Type = typeof(MemoryDebugBrowserForm))]
   public partial class MemoryDebugBrowserForm : Form, IAppUI
   {
      private static Logger log = LogManager.GetCurrentClassLogger();

      /// <summary>
      /// 当前应用的访问接口
      /// </summary>
      [AppResource]
      public IAppSession AppSession;

      /// <summary>
      /// 应用服务的客户端访问组件
      /// </summary>
      [AppResource]
      public IEventServerClient ServerClient;
      [AppResource("GUIStack")]
      public IGUIStack GUIStack;

      public void RenderUI()
      {
         // The injected references are copied into locals so the worker thread keeps them even if
         // CloseUI sets the fields to null in the meantime.
         var guiStack = this.GUIStack;
         var appSession = this.AppSession;
         var serverClient = this.ServerClient;
         (new System.Threading.Thread(delegate ()
         {

            if (Tag is JToken rootJToken)
            {
               string rootId = rootJToken.Value<string>("Id");

               log.Debug("调用数据库模块获取内存块列表");
               JArray blockJArray = null;
               serverClient.CreateRequest("/Memory/GetBlockListByDataId", rootId)
                  .Success(delegate (object blockListObject)
                  {
                     log.Debug("数据库模块成功获取内存块列表");
                     blockJArray = blockListObject as JArray;
                  })
                  .Error(delegate (Exception ex)
                  {
                     log.Error(ex, "数据库模块未能成功获取内存块列表");
                  })
                  .Request();

               // Both early returns come before BeginUpdate, so no EndUpdate is owed when there
               // are no blocks.
               if (blockJArray == null)
               {
                  return;
               }
               else if (blockJArray.Count < 1)
               {
                  return;
               }

               guiStack.RootGUI.Invoke(new MethodInvoker(delegate ()
               {
                  this.treeView.BeginUpdate();
               }));

               foreach (var blockJToken in blockJArray)
               {
                  // Creating and rendering a node, including its server requests and its subtree,
                  // runs on the worker thread; only Nodes.Add is marshalled to the GUI thread.
                  MemoryBlockTreeNode blockNode = appSession.GetAppBean("MemoryBlockTreeNode").GetValue<MemoryBlockTreeNode>();
                  blockNode.Tag = blockJToken;
                  blockNode.RenderUI();
                  guiStack.RootGUI.Invoke(new MethodInvoker(delegate ()
                  {
                     this.treeView.Nodes.Add(blockNode);
                  }));
               }

               guiStack.RootGUI.Invoke(new MethodInvoker(delegate ()
               {
                  this.treeView.EndUpdate();
               }));
            }

         })).Start();
      }

      /// <summary>
      /// Calls CloseUI on each top-level node, which closes that node's three page controls, and
      /// then empties the tree.
      /// </summary>
      public void CloseUI()
      {
         if (this.treeView.Nodes != null)
         {
            if (this.treeView.Nodes.Count > 0)
            {
               foreach (TreeNode node in this.treeView.Nodes)
               {
                  if (node is IAppUI)
                  {
                     IAppUI appUI = node as IAppUI;

                     if (appUI != null)
                     {
                        appUI.CloseUI();
                     }
                  }
               }
               this.treeView.Nodes.Clear();
            }
         }

         this.GUIStack = null;
         this.AppSession = null;
         this.ServerClient = null;
      }

      public MemoryDebugBrowserForm()
      {
         InitializeComponent();
      }

      private void treeView_AfterSelect(object sender, TreeViewEventArgs e)
      {
         // ShieldEvent stops the handler from running again while it is still rearranging the
         // tabs.
         if (this.ShieldEvent)
         {
            return;
         }
         this.ShieldEvent = true;

         this.splitContainer.Panel2.SuspendLayout();
         this.tabControl.SuspendLayout();
         this.infoTP.SuspendLayout();
         this.blockTP.SuspendLayout();
         this.usedTP.SuspendLayout();
         // Controls.Clear only detaches the previous node's page controls without disposing them,
         // so they stay with their node and can be shown again when it is reselected.
         this.usedTP.Controls.Clear();
         this.blockTP.Controls.Clear();
         this.infoTP.Controls.Clear();

         var selectNode = e.Node;
         // A control can have only one parent, so adding a page here takes it out of any tab it
         // was in; pages that are null, such as after the node's CloseUI, are skipped.
         if (selectNode != null && selectNode.Tag is JToken && selectNode is MemoryBlockTreeNode blockNode)
         {
            MemoryInfoPageControl infoPC = blockNode.InfoPageControl;
            if (infoPC != null)
            {
               infoPC.Dock = DockStyle.Fill;
               this.infoTP.Controls.Add(infoPC);
            }

            MemoryBlockPageControl contentPC = blockNode.PageControl;
            if (contentPC != null)
            {
               contentPC.Dock = DockStyle.Fill;
               this.blockTP.Controls.Add(contentPC);
            }

            MemoryUsedPageControl usedPC = blockNode.UsedPageControl;
            if (usedPC != null)
            {
               usedPC.Dock = DockStyle.Fill;
               this.usedTP.Controls.Add(usedPC);
            }
         }

         // Layout is resumed in the reverse of the order it was suspended.
         this.usedTP.ResumeLayout(true);
         this.blockTP.ResumeLayout(true);
         this.infoTP.ResumeLayout(true);
         this.tabControl.ResumeLayout(true);
         this.splitContainer.Panel2.ResumeLayout(true);
         this.ShieldEvent = false;
      }

      private void MemoryDebugBrowserForm_Load(object sender, EventArgs e)
      {
         this.RenderUI();
      }

      private void MemoryDebugBrowserForm_FormClosing(object sender, FormClosingEventArgs e)
      {
         this.CloseUI();
      }

      /// <summary>
      /// True only while treeView_AfterSelect is running.
      /// </summary>
      bool ShieldEvent;
   }
}
