/*
 * Represents one memory block as a tree node that holds the three page controls shown for it and
 * grows its own child nodes. RenderUI reads the block's Id from the JToken in Tag, gets the page
 * controls from the app session on the GUI thread, hands each the same JToken and renders it. It
 * then asks the server for the blocks whose parent is this Id and builds a node for each in the
 * same way, so the whole subtree exists before RenderUI returns. CloseUI closes the three pages
 * and drops every injected reference.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using NLog;
using Newtonsoft.Json.Linq;
using System;
using System.Windows.Forms;
using TorvoLin;

namespace PelmeDor.Common.TMMM.GUI
{
   [AppUI(Name = "MemoryBlockTreeNode", Type = typeof(MemoryBlockTreeNode))]
   public class MemoryBlockTreeNode : TreeNode, IAppUI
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

      /// <summary>
      /// Set by RenderUI, read by MemoryDebugBrowserForm when the node is selected, and reset to
      /// null by CloseUI.
      /// </summary>
      private MemoryBlockPageControl __PageControl;
      private MemoryUsedPageControl __UsedPageControl;
      private MemoryInfoPageControl __InfoPageControl;

      public MemoryBlockPageControl PageControl
      {
         get
         {
            return this.__PageControl;
         }
      }

      public MemoryUsedPageControl UsedPageControl
      {
         get
         {
            return this.__UsedPageControl;
         }
      }

      public MemoryInfoPageControl InfoPageControl
      {
         get
         {
            return this.__InfoPageControl;
         }
      }

      public void RenderUI()
      {
         if (!(this.Tag is JToken blockJToken))
         {
            return;
         }
         string blockId = blockJToken.Value<string>("Id");

         // The page controls are fetched and the node text is set inside RootGUI.Invoke, so the
         // controls are created on the GUI thread even when RenderUI runs on a worker thread.
         this.GUIStack.RootGUI.Invoke(new MethodInvoker(delegate ()
         {
            this.Text = blockId;
            this.__PageControl = this.AppSession.GetAppBean("MemoryBlockPageControl").GetValue<MemoryBlockPageControl>();
            this.__UsedPageControl = this.AppSession.GetAppBean("MemoryUsedPageControl").GetValue<MemoryUsedPageControl>();
            this.__InfoPageControl = this.AppSession.GetAppBean("MemoryInfoPageControl").GetValue<MemoryInfoPageControl>();
         }));

         this.__PageControl.Tag = blockJToken;
         // The block and used pages render on the calling thread and add their own strips through
         // GUIStack, while the info page is rendered wholly inside Invoke.
         this.__PageControl.RenderUI();

         this.__UsedPageControl.Tag = blockJToken;
         this.__UsedPageControl.RenderUI();

         this.__InfoPageControl.Tag = blockJToken;
         this.GUIStack.RootGUI.Invoke(new MethodInvoker(delegate ()
         {
            this.__InfoPageControl.RenderUI();
         }));

         this.GetBlockList(blockId);
      }

      public void CloseUI()
      {
         if (this.__PageControl != null)
         {
            this.__PageControl.CloseUI();
            this.__PageControl = null;
         }

         if (this.__UsedPageControl != null)
         {
            this.__UsedPageControl.CloseUI();
            this.__UsedPageControl = null;
         }

         if (this.__InfoPageControl != null)
         {
            this.__InfoPageControl.CloseUI();
            this.__InfoPageControl = null;
         }

         this.GUIStack = null;
         this.ServerClient = null;
         this.AppSession = null;
      }

      public MemoryBlockTreeNode()
      {
         // Placeholder text until RenderUI replaces it with the block Id.
         this.Name = "Memory Block";
         this.Text = "Memory Block";
      }

      private void GetBlockList(string param)
      {
         log.Debug("调用数据库模块获取子内存块列表");
         JArray blockJArray = null;
         ServerClient.CreateRequest("/Memory/GetBlockListByParentId", param)
            .Success(delegate (object blockListObject)
            {
               log.Debug("数据库模块成功获取子内存块列表");
               blockJArray = blockListObject as JArray;
            })
            .Error(delegate (Exception ex)
            {
               log.Error(ex, "数据库模块未能成功获取子内存块列表");
            })
            .Request();

         // blockJArray is read straight after Request(); it stays null when the Error callback ran
         // or the reply was not a JArray, and then no child nodes are added.
         if (blockJArray == null)
         {
            return;
         }
         else if (blockJArray.Count < 1)
         {
            return;
         }

         foreach (var blockJToken in blockJArray)
         {
            // Each child node's RenderUI calls GetBlockList again for its own Id, so the tree is
            // built depth first.
            MemoryBlockTreeNode node = this.AppSession.GetAppBean("MemoryBlockTreeNode").GetValue<MemoryBlockTreeNode>();
            node.Tag = blockJToken;
            node.RenderUI();
            this.Nodes.Add(node);
         }
      }
   }
}
