/*
 * Builds the main window's menu bar and tool bar from the items held by the TMSIManager and
 * TTSIManager beans. Startup looks up both managers and the MainWindowForm strips and attaches
 * each top-level item and, recursively, its descendants. It then hides a strip left without items
 * and walks the same trees again, calling RenderUI on items that implement IAppUIRender. Items
 * must themselves be ToolStripItem instances; the managers only supply the tree shape, looked up
 * by name. Startup calls Shutdown first and last, so the four private fields hold state only while
 * it runs and the private helpers work only when called from inside it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using NLog;
using Mimevan.Tools.Config;
using Mimevan.Tools.Config.Local;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.DataBase;
using Mimevan.Tools.UI;
using Mimevan.Tools.UI.Local;

namespace ValriNia.Service.Impl
{
    [AppConfig(Name = "MainWindowAService", Type = typeof(IMainWindowAService))]
    public class MainWindowAServiceImpl : IMainWindowAService, IDisposable
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IAppSession AppSession = null;

        /// <summary>
        /// Source of the menu tree; AddMenuItem and RenderMenuItem query it by name for parents and
        /// children.
        /// </summary>
        private ITMSIManager __MSIManager = null;

        /// <summary>
        /// Source of the tool tree; AddToolItem and RenderToolItem ask it for each item's children
        /// by name.
        /// </summary>
        private ITTSIManager __TSIManager = null;

        /// <summary>
        /// The form's own menu bar. Top-level menu items are added to its Items, and deeper ones go
        /// to drop-downs.
        /// </summary>
        private MenuStrip __MenuStrip = null;

        /// <summary>
        /// The form's own tool bar. Tool items of any depth are added straight to its Items.
        /// </summary>
        private ToolStrip __ToolStrip = null;

        public void Startup()
        {
            // Clears references from an earlier run before fresh beans are fetched.
            this.Shutdown();

            // 获取菜单项管理器
            __MSIManager = AppSession.GetAppBean("TMSIManager").GetValue<ITMSIManager>();
            // 获取工具项管理器
            __TSIManager = AppSession.GetAppBean("TTSIManager").GetValue<ITTSIManager>();

            // 获取主窗口菜单栏
            MainWindowForm mwForm = AppSession.GetAppBean("MainWindowForm").GetValue<MainWindowForm>();
            // Items go straight into these form controls, so the result stays on screen after the
            // fields are cleared.
            __MenuStrip = mwForm.MenuStrip;
            __ToolStrip = mwForm.ToolStrip;

            // 将顶级菜单项添加到菜单栏中
            List<ITMSI> menuItemList = __MSIManager.GetMSIList();
            // TMSIManagerImpl returns null rather than an empty list when there are no top-level
            // items.
            if (menuItemList != null && menuItemList.Count >= 1)
            {
                foreach (ITMSI msi in menuItemList)
                {
                    this.AddMenuItem(msi);
                }
            }

            // 将顶级工具项添加到工具栏中
            List<ITTSI> toolItemList = __TSIManager.GetTSIList();
            if (toolItemList != null && toolItemList.Count >= 1)
            {
                foreach (ITTSI tsi in toolItemList)
                {
                    this.AddToolItem(tsi);
                }
            }

            // 如果菜单栏的项为0，那么就隐藏菜单栏
            if (__MenuStrip.Items.Count < 1)
            {
                // The menu bar's Items holds only top-level entries, so it is hidden when none of
                // them passed AddMenuItem's checks.
                __MenuStrip.Visible = false;
            }
            // 如果工具栏的项的个数为0，那么就隐藏工具栏
            if (__ToolStrip.Items.Count < 1)
            {
                // Tool items of every depth land in this collection, so the bar is hidden only
                // when none was added at all.
                __ToolStrip.Visible = false;
            }

            // 向下递归初始化菜单项
            if (menuItemList != null && menuItemList.Count >= 1)
            {
                foreach (ITMSI msi in menuItemList)
                {
                    // Rendering starts only after all adding is done, so each attached item is
                    // already in its strip or drop-down when RenderUI runs.
                    this.RenderMenuItem(msi);
                }
            }

            // 向下递归初始化工具项
            if (toolItemList != null && toolItemList.Count >= 1)
            {
                foreach (ITTSI tsi in toolItemList)
                {
                    this.RenderToolItem(tsi);
                }
            }

            // Only this service's references are dropped; the built items stay attached to the
            // form.
            this.Shutdown();
        }

        /// <summary>
        /// Drops the four references without removing, hiding or closing any item.
        /// </summary>
        public void Shutdown()
        {
            __MSIManager = null;
            __TSIManager = null;
            __MenuStrip = null;
            __ToolStrip = null;
        }

        /// <summary>
        /// Disposal does no more than Shutdown.
        /// </summary>
        public void Dispose()
        {
            this.Shutdown();
        }

        /// <summary>
        /// Attaches one menu item and then, recursively, each child returned by GetMSIList(TName),
        /// highest TOrderNumber first. An item with an empty TParentName goes onto the menu bar.
        /// Any other item goes into the DropDownItems of the item its TParentName names, but a
        /// separator parent is skipped in favour of that separator's own parent. Example, with File
        /// a ToolStripMenuItem whose children are Open (order 3) and Sep (order 2), and Sep having
        /// child Exit: Open is added to File, then Sep, and Exit resolves Sep to File. The result
        /// is Open, separator, Exit in one drop-down.
        /// </summary>
        private void AddMenuItem(ITMSI param)
        {
            if (param == null)
            {
                log.Error($"需要添加的菜单项不允许为空");
                return;
            }

            String tName = param.TName;
            if (String.IsNullOrEmpty(tName))
            {
                log.Error($"菜单项名称不允许为空");
                return;
            }

            String tParentName = param.TParentName;
            if (String.IsNullOrEmpty(tParentName))
            {
                // Tested before the ToolStripItem cast, because a ToolStripSeparator is itself a
                // ToolStripItem and would pass it.
                if (param is ToolStripSeparator)
                {
                    log.Error($"顶级菜单项不允许是分隔符");
                    return;
                }

                ToolStripItem tsi = param as ToolStripItem;
                // Items that do not derive from ToolStripItem are logged and dropped together with
                // their whole subtree.
                if (tsi == null)
                {
                    Type clazz = param.GetType();
                    String className = clazz.FullName;
                    StringBuilder errStrBuilder = new StringBuilder("菜单项没有继承System.Windows.Forms.ToolStripItem类型: {TMSI: [");
                    errStrBuilder.Append(className);
                    errStrBuilder.Append("], Name: [");
                    errStrBuilder.Append(tName);
                    errStrBuilder.Append("]}");
                    log.Error(errStrBuilder.ToString());
                    return;
                }
                __MenuStrip.Items.Add(tsi);
                List<ITMSI> tMSIList = __MSIManager.GetMSIList(tName);
                if (tMSIList == null)
                {
                    return;
                }
                if (tMSIList.Count < 1)
                {
                    return;
                }
                foreach (ITMSI msi in tMSIList)
                {
                    this.AddMenuItem(msi);
                }
            }
            else
            {
                // Becomes the menu item whose drop-down receives param. It stays null when the
                // named parent, or a separator's parent, cannot be found.
                ITMSI pTmsi = null;
                ITMSI tmsi1 = __MSIManager.GetMSI(tParentName);
                if (tmsi1 == null)
                {
                    log.Error($"无法获取父项菜单项: Name: {tParentName}");
                }
                else
                {
                    // Only one separator level is skipped. If the separator's own parent is
                    // another separator, pTmsi is that separator, and the ToolStripMenuItem check
                    // below drops the item.
                    if (tmsi1 is ToolStripSeparator)
                    {
                        String pTmsiName = tmsi1.TParentName;
                        if (String.IsNullOrEmpty(pTmsiName))
                        {
                            Type clazz = tmsi1.GetType();
                            String className = clazz.FullName;
                            StringBuilder errStrBuilder = new StringBuilder("分割符菜单项的父项名称不允许为空: {TMSI: {");
                            errStrBuilder.Append(className);
                            errStrBuilder.Append("], Name: [");
                            errStrBuilder.Append(tParentName);
                            errStrBuilder.Append("]}");
                            log.Error(errStrBuilder.ToString());
                        }
                        else
                        {
                            ITMSI tmsi2 = __MSIManager.GetMSI(pTmsiName);
                            pTmsi = tmsi2;
                        }
                    }
                    else
                    {
                        pTmsi = tmsi1;
                    }
                }
                
                if (pTmsi == null)
                {
                    log.Error("无法获取菜单项的父菜单项");
                    return;
                }

                // Only ToolStripMenuItem parents have a drop-down. Under any other parent type,
                // the item and its subtree are skipped without a log entry.
                ToolStripMenuItem mtsi = pTmsi as ToolStripMenuItem;
                if (mtsi == null)
                {
                    return;
                }

                if (param is ToolStripSeparator seperator)
                {
                    var mtsiDds = mtsi.DropDownItems;
                    // A separator is added only when the drop-down already has items, so a
                    // drop-down never starts with one. Its children are still visited.
                    if (mtsiDds.Count > 0)
                    {
                        mtsiDds.Add(seperator);
                    }
                    // These children name this separator as their parent, so the lookup above
                    // sends them to the same drop-down, right after the separator's position.
                    List<ITMSI> sMSIList = __MSIManager.GetMSIList(tName);
                    if (sMSIList != null)
                    {
                        foreach (ITMSI msi in sMSIList)
                        {
                            this.AddMenuItem(msi);
                        }
                    }
                }
                else
                {
                    ToolStripItem itms = param as ToolStripItem;
                    if (itms == null)
                    {
                        Type clazz = param.GetType();
                        String className = clazz.FullName;
                        StringBuilder errStrBuilder = new StringBuilder("菜单项没有继承System.Windows.Forms.ToolStripItem类型: {TMSI: [");
                        errStrBuilder.Append(className);
                        errStrBuilder.Append("], Name: [");
                        errStrBuilder.Append(tName);
                        errStrBuilder.Append("]}");
                        log.Error(errStrBuilder.ToString());
                    }
                    else
                    {
                        mtsi.DropDownItems.Add(itms);
                        List<ITMSI> tMSIList = __MSIManager.GetMSIList(tName);
                        if (tMSIList == null)
                        {
                            return;
                        }
                        if (tMSIList.Count < 1)
                        {
                            return;
                        }
                        foreach (ITMSI msi in tMSIList)
                        {
                            this.AddMenuItem(msi);
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Walks an item and its descendants depth-first, parent before children, calling RenderUI
        /// on each one that implements IAppUIRender. A failing RenderUI is logged, and the walk
        /// still continues into that item's children. Children come from the manager rather than
        /// from the strips, so items that AddMenuItem dropped are visited too.
        /// </summary>
        private void RenderMenuItem(ITMSI param)
        {
            if (param == null)
            {
                log.Error($"需要渲染的菜单项不允许为空");
                return;
            }

            String tName = param.TName;
            if (String.IsNullOrEmpty(tName))
            {
                log.Error($"菜单项名称不允许为空");
                return;
            }

            if (param is IAppUIRender mtsiui)
            {
                try
                {
                    mtsiui.RenderUI();
                }
                catch (Exception ex)
                {
                    Type clazz = param.GetType();
                    String className = clazz.FullName;
                    StringBuilder errStrBuilder = new StringBuilder("渲染菜单项时发生错误: {TMSI: [");
                    errStrBuilder.Append(className);
                    errStrBuilder.Append("], Name: [");
                    errStrBuilder.Append(tName);
                    errStrBuilder.Append("]}");
                    log.Error(ex, errStrBuilder.ToString());
                }
            }

            List<ITMSI> cList = __MSIManager.GetMSIList(tName);
            if (cList == null)
            {
                return;
            }
            if (cList.Count < 1)
            {
                return;
            }
            foreach (ITMSI ctsi in cList)
            {
                this.RenderMenuItem(ctsi);
            }
        }

        /// <summary>
        /// Adds one tool item and then, recursively, its children from GetTSIList(TName), all
        /// directly to the tool bar. The tree therefore only sets the order, with each item
        /// followed by its whole subtree. Unlike AddMenuItem, it does no parent lookup.
        /// </summary>
        private void AddToolItem(ITTSI param)
        {
            if (param == null)
            {
                log.Error($"需要添加的工具项不允许为空");
                return;
            }

            String tName = param.TName;
            if (String.IsNullOrEmpty(tName))
            {
                log.Error($"工具箱名称不允许为空");
                return;
            }

            // A separator is added only if the bar already has items. When it is skipped, its
            // children are skipped too, unlike separators in the menu tree.
            if (param is ToolStripSeparator seperator)
            {
                var toolItems = __ToolStrip.Items;
                if (toolItems.Count > 0)
                {
                    toolItems.Add(seperator);
                    List<ITTSI> tTSIList = __TSIManager.GetTSIList(tName);
                    if (tTSIList == null)
                    {
                        return;
                    }
                    if (tTSIList.Count < 1)
                    {
                        return;
                    }
                    foreach (ITTSI tsi in tTSIList)
                    {
                        this.AddToolItem(tsi);
                    }
                }
            }
            else
            {
                ToolStripItem tsi = param as ToolStripItem;
                // A non-ToolStripItem is logged, and its subtree is not visited.
                if (tsi == null)
                {
                    Type clazz = param.GetType();
                    String className = clazz.FullName;
                    StringBuilder errStrBuilder = new StringBuilder("工具项没有继承System.Windows.Forms.ToolStripItem类型: {TTSI: [");
                    errStrBuilder.Append(className);
                    errStrBuilder.Append("], Name: [");
                    errStrBuilder.Append(tName);
                    errStrBuilder.Append("]}");
                    log.Error(errStrBuilder.ToString());
                }
                else
                {
                    __ToolStrip.Items.Add(tsi);
                    List<ITTSI> tTSIList = __TSIManager.GetTSIList(tName);
                    if (tTSIList == null)
                    {
                    return;
                    }
                    if (tTSIList.Count < 1)
                    {
                        return;
                    }
                    foreach (ITTSI tsi2 in tTSIList)
                    {
                        this.AddToolItem(tsi2);
                    }
                }
            }
        }

        /// <summary>
        /// Same depth-first render walk as RenderMenuItem, over the tool tree from the TTSIManager;
        /// children are visited even when RenderUI fails.
        /// </summary>
        private void RenderToolItem(ITTSI param)
        {
            if (param == null)
            {
                log.Error($"需要渲染的工具项不允许为空");
                return;
            }

            String tName = param.TName;
            if (String.IsNullOrEmpty(tName))
            {
                log.Error($"工具项名称不允许为空");
                return;
            }

            if (param is IAppUIRender ttsiui)
            {
                try
                {
                    ttsiui.RenderUI();
                }
                catch (Exception ex)
                {
                    Type clazz = param.GetType();
                    String className = clazz.FullName;
                    StringBuilder errStrBuilder = new StringBuilder("渲染工具项时发生错误: {TMSI: [");
                    errStrBuilder.Append(className);
                    errStrBuilder.Append("], Name: [");
                    errStrBuilder.Append(tName);
                    errStrBuilder.Append("]}");
                    log.Error(ex, errStrBuilder.ToString());
                }
            }

            List<ITTSI> cList = __TSIManager.GetTSIList(tName);
            if (cList == null)
            {
                return;
            }
            if (cList.Count < 1)
            {
                return;
            }
            foreach (ITTSI ctsi in cList)
            {
                this.RenderToolItem(ctsi);
            }
        }
    }
}
