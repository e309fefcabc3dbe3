/*
 * Represents one opened P500 resource to the host. Open asks the business module to start the
 * project and then takes the explorer from the app session. GetExplorer returns that explorer, or
 * an error label when none was built. Close closes the explorer, clears the injected references
 * and disposes the application.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Config.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.Server;
using NLog;
using System;
using System.Windows.Forms;

namespace PelmeDor.P500
{
    /// <summary>
    /// One P500 resource of the host: its explorer, its controller (the CPU) and its project.
    /// </summary>
    [AppConfig(Name = "P500TR", Type = typeof(ITRInstance))]
    public class P500TR : ITRInstance
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IApplication Application;

        [AppResource]
        public IAppSession AppSession;

        [AppResource]
        public IEventServerClient ServerClient;

        private P500TRExplorer Explorer;

        public string Category => "P500";

        public Control GetExplorer()
        {
            // When Open has not run or did not get as far as setting Explorer, an error label is
            // returned instead.
            return (Control)Explorer ?? new Label { Text = "发生错误，导致界面无法创建" };
        }

        public ITCD GetDevice()
        {
            // Looked up in the session on every call; the result is not cached.
            return AppSession.GetAppBean("P500TCD").GetValue<ITCD>();
        }

        public void Open()
        {
            try
            {
                // A failed startup request is only logged, and the explorer is still fetched after
                // it.
                ServerClient.CreateRequest("/Business/Project/Startup")
                    .Error(ex => log.Error(ex, "业务模块未能成功打开项目"))
                    .Request();
                Explorer = AppSession.GetAppBean("P500TRExplorer").GetValue<P500TRExplorer>();
            }
            catch (Exception ex)
            {
                // Any exception from the request or the bean lookup disposes the whole
                // application, and Explorer is not set.
                Application.Dispose();
                log.Error(ex, "运行应用时发生错误");
            }
        }

        public void Close()
        {
            Explorer?.CloseUI();
            Explorer = null;
            AppSession = null;
            ServerClient = null;
            Application?.Dispose();
            Application = null;
        }
    }
}
