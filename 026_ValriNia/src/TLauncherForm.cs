/*
 * Borderless launcher window that starts the application from its Shown handler and then closes
 * itself. It loads the production NLog configuration, builds the app through TAppFactoryImpl and
 * fills in the role, administrator flag and UI language. It then makes itself the GUI stack root
 * on the current thread and calls TAppManager.Startup.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Security.Principal;
using System.Threading;
using System.Windows.Forms;
using NLog;
using TorvoLin;

namespace ValriNia
{
    public class TLauncherForm : Form
    {
        private IContainer components = null;
        private PictureBox logoPB;
        private Label descriptionLB;
        private Label softwareNameLB;

        public TLauncherForm()
        {
            InitializeComponent();
        }

        private void ValriNiaLauncherForm_Shown(object sender, EventArgs e)
        {
            // 执行窗体事件
            Application.DoEvents();

            // 设置 NLog 相关环境
            string productionLogConfig = LogConfigurationManager.GetProductionLogConfig();
            // The logging configuration is installed before the app is generated, so loggers used
            // during startup already write to the production ErrorFile target.
            LogManager.Configuration = NLog.Config.XmlLoggingConfiguration.CreateFromXmlString(productionLogConfig);

            // 创建应用实例
            ITAppFactory appFactory = new TAppFactoryImpl();
            ITApp app = appFactory.Generate();
            ITAppConfiguration configuration = app.GetService<ITAppConfiguration>("AppConfiguration");
            
            // 配置用户角色
            configuration.UserRole = UserRoleEnum.Official;

            // 配置当前是否是管理元
            WindowsIdentity currentUser = WindowsIdentity.GetCurrent();
            WindowsPrincipal currentUserPrincipal = new WindowsPrincipal(currentUser);
            // True only when the current Windows identity holds the built-in Administrators role.
            configuration.IsAdministrator = currentUserPrincipal.IsInRole(WindowsBuiltInRole.Administrator);
            
            // 配置默认语言
            configuration.Language = Thread.CurrentThread.CurrentUICulture.Name;
            
            // 设置 GUI 栈的根 GUI
            TorvoLin.IGUIStack guiStack = app.GetService<TorvoLin.IGUIStack>("GUIStack");
            guiStack.RootGUI = this;
            // The GUI thread id is recorded as the thread running this handler, which is the UI
            // thread that owns this form.
            guiStack.GUIThreadId = Thread.CurrentThread.ManagedThreadId;
            
            // 启动应用程序
            TorvoLin.TAppManager.Startup(app);
            
            // 执行窗体事件
            Application.DoEvents();
            
            // 退出当前应用
            Close();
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
            ComponentResourceManager resources = new ComponentResourceManager(typeof(TLauncherForm));
            this.logoPB = new PictureBox();
            this.descriptionLB = new Label();
            this.softwareNameLB = new Label();
            ((ISupportInitialize)this.logoPB).BeginInit();
            this.SuspendLayout();
            // 
            // logoPB
            // 
            resources.ApplyResources(this.logoPB, "logoPB");
            this.logoPB.Name = "logoPB";
            this.logoPB.TabStop = false;
            // 
            // descriptionLB
            // 
            resources.ApplyResources(this.descriptionLB, "descriptionLB");
            this.descriptionLB.BackColor = Color.Transparent;
            this.descriptionLB.Name = "descriptionLB";
            // 
            // softwareNameLB
            // 
            resources.ApplyResources(this.softwareNameLB, "softwareNameLB");
            this.softwareNameLB.Name = "softwareNameLB";
            // 
            // TLauncherForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Controls.Add(this.softwareNameLB);
            this.Controls.Add(this.descriptionLB);
            this.Controls.Add(this.logoPB);
            this.DoubleBuffered = true;
            this.FormBorderStyle = FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TLauncherForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Shown += new EventHandler(this.ValriNiaLauncherForm_Shown);
            ((ISupportInitialize)this.logoPB).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
