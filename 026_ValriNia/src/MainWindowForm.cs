/*
 * Main application window with a menu strip, a tool strip and a content panel, which it exposes
 * internally as properties. On Load it registers itself as the root GUI of the injected GUI stack.
 * On Shown it starts the GUI task. On FormClosing it shuts down the GUI task, clears the stack
 * root and shuts down TAppManager, in that order.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using NLog;
using TorvoLin;

namespace ValriNia
{
    
    [AppUI(Name = "MainWindowForm", Type = typeof(MainWindowForm))]
    [AppSingleton]
    public class MainWindowForm : Form, IAppUI, IAppUIRender, IAppUICloser
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        #region 应用资源：GUI 栈
        /// <summary>
        /// Nothing in this class assigns GUIStack or GUITask except CloseUI, which clears them.
        /// Load and Shown use them directly, so both must already be set when the form loads.
        /// </summary>
        [AppResource("GUIStack")]
        public TorvoLin.IGUIStack GUIStack;
        #endregion

        #region 应用资源：主界面线程
        [AppResource("GUITask")]
        public IGUITask GUITask;
        #endregion

        #region 应用资源：服务器客户端
        [AppResource]
        public IEventServerClient ServerClient;
        #endregion

        #region 界面组件

        private IContainer components = null;
        private ToolStrip toolStrip;
        private Panel contentPanel;
        private MenuStrip menuStrip;

        internal MenuStrip MenuStrip => menuStrip;
        internal ToolStrip ToolStrip => toolStrip;
        internal Control ContentPanel => contentPanel;

        #endregion
        
        public MainWindowForm()
        {
            InitializeComponent();
        }
        
        private void MainWindowForm_Load(object sender, EventArgs e)
        {
            RenderUI();
        }

        /// <summary>
        /// Starting the GUI task waits until Shown, which fires after Load has already set the
        /// stack root in RenderUI.
        /// </summary>
        private void MainWindowForm_Shown(object sender, EventArgs e)
        {
            // 启动 应用 GUI 线程
            GUITask.Startup();
        }

        public void RenderUI()
        {
            // 将本界面添加到 GUI 栈
            GUIStack.RootGUI = this;
        }

        /// <summary>
        /// Each cleared field is set to null, so a second call skips the task and stack steps but
        /// still calls TAppManager.Shutdown.
        /// </summary>
        public void CloseUI()
        {
            // 关闭 应用 GUI 线程
            if (GUITask != null)
            {
                // 关闭 GUI 线程
                GUITask.Shutdown();
                GUITask = null;
            }

            // 清空 GUI 栈中的所有控件
            if (GUIStack != null)
            {
                GUIStack.RootGUI = null;
                GUIStack = null;
            }
            
            // 关闭应用线程
            TorvoLin.TAppManager.Shutdown();
        }

        private void MainWindowForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // 释放资源
            CloseUI();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(MainWindowForm));
            this.toolStrip = new ToolStrip();
            this.contentPanel = new Panel();
            this.menuStrip = new MenuStrip();
            this.SuspendLayout();
            // 
            // toolStrip
            // 
            this.toolStrip.ImageScalingSize = new Size(24, 24);
            this.toolStrip.LayoutStyle = ToolStripLayoutStyle.HorizontalStackWithOverflow;
            resources.ApplyResources(this.toolStrip, "toolStrip");
            this.toolStrip.Name = "toolStrip";
            // 
            // contentPanel
            // 
            resources.ApplyResources(this.contentPanel, "contentPanel");
            this.contentPanel.Name = "contentPanel";
            // 
            // menuStrip
            // 
            resources.ApplyResources(this.menuStrip, "menuStrip");
            this.menuStrip.Name = "menuStrip";
            // 
            // MainWindowForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Controls.Add(this.contentPanel);
            this.Controls.Add(this.toolStrip);
            this.Controls.Add(this.menuStrip);
            this.MainMenuStrip = this.menuStrip;
            this.Name = "MainWindowForm";
            this.FormClosing += new FormClosingEventHandler(this.MainWindowForm_FormClosing);
            this.Load += new EventHandler(this.MainWindowForm_Load);
            this.Shown += new EventHandler(this.MainWindowForm_Shown);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
