/*
 * Hosts two GSD file pages, a system page and a project page, each injected as a resource and
 * placed in its own tab. Load docks both pages into their tabs and pushes the form onto the shared
 * GUI stack, and Shown then renders only the system page. Closing the form pops the stack and
 * closes both pages, dropping each reference so a second CloseUI call does nothing.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.UI.Local;
using NLog;
using PelmeDor.Common.GSD.GUI;
using TorvoLin;

namespace PelmeDor.Common.GSD.Project.GUI
{
    /// <summary>
    /// GSD文件管理窗体
    /// </summary>
    [ToolboxItem(false)]
    [AppUI(Name = "GSDFileManagerPageForm", Type = typeof(GSDFileManagerPageForm))]
    public partial class GSDFileManagerPageForm : Form, IAppUI, IAppUIRender, IAppUICloser
    {
        /// <summary>
        ///  窗体栈资源
        /// </summary>
        [AppResource("GUIStack")]
        public IGUIStack GUIStack;

        /// <summary>
        /// 系统GSD文件管理页面
        /// </summary>
        [AppResource("SystemGSDFileManagerPageControl")]
        public SystemGSDFileManagerPageControl SystemPageControl;

        /// <summary>
        /// 工程GSD文件管理页面
        /// </summary>
        [AppResource("ProjectGSDFileManagerPageControl")]
        public ProjectGSDFileManagerPageControl ProjectPageControl;

        /// <summary>
        /// 日志
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 初始化GSD文件管理窗体
        /// </summary>
        public GSDFileManagerPageForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 责任：抬头事件
        /// </summary>
        private void GSDFileManagerPageForm_Load(object sender, EventArgs e)
        {
            RenderUI();
        }

        /// <summary>
        /// 责任：载入场景事件
        /// </summary>
        private void GSDFileManagerPageForm_Shown(object sender, EventArgs e)
        {
            // Runs after Load, so the system page is already docked in its tab when it renders.
            SystemPageControl.RenderUI();
        }

        private void GSDFileManagerPageForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            CloseUI();
        }

        /// <summary>
        /// 责任：渲染个性界面
        /// </summary>
        public void RenderUI()
        {
            // SystemPageControl, ProjectPageControl and GUIStack are used without null checks, so
            // all three must be injected before Load fires.
            SystemPageControl.Dock = DockStyle.Fill;
            systemTabPage.Controls.Add(SystemPageControl);

            ProjectPageControl.Dock = DockStyle.Fill;
            projectTabPage.Controls.Add(ProjectPageControl);

            // Pushing the form lets a page find it with GUIStack.Peek, as the project page's
            // cancel button does to close it.
            GUIStack.Push(this);
        }

        /// <summary>
        /// 责任：关闭个性界面
        /// </summary>
        public void CloseUI()
        {
            // Each resource is released once and then set to null, so later calls skip what is
            // already released.
            if (GUIStack != null)
            {
                GUIStack.Pop();
                GUIStack = null;
            }

            if (SystemPageControl != null)
            {
                SystemPageControl.CloseUI();
                SystemPageControl = null;
            }

            if (ProjectPageControl != null)
            {
                ProjectPageControl.CloseUI();
                ProjectPageControl = null;
            }
        }
    }
}
