/*
 * Drives the application's start and stop. Startup sends a project-startup request through the
 * injected event server client, starts the project manager bean, then sends a main-window startup
 * request. Shutdown drops its references, disposes the injected application, forces a collection,
 * and finally disposes the factory that created it. The injected fields must be set before
 * Startup, and TAppFactoryImpl.Generate assigns AppFactory after fetching this bean.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Config.Local;
using Mimevan.Tools.CSS.Local;
using NLog;
using System;
using TorvoLin;

namespace ValriNia
{
    /// <summary>
    /// TApp工厂实现
    /// </summary>
    [AppConfig(
        Name = "TApp",
        Type = typeof(ITApp))]
    public class TAppImpl : ITApp
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IAppSession AppSession;

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource]
        public Mimevan.Tools.Server.IApplication Application;

        public ITAppFactory AppFactory
        {
            get
            {
                return __AppFactory;
            }
            set
            {
                __AppFactory = value;
            }
        }
        private ITAppFactory __AppFactory;

        public void Startup()
        {
            //开机启动流程...

            log.Debug("蓝川设备管理器应用启动中...");

            //由服务端预加载所有项目信息
            log.Debug("调用业务模块启动项目");

            // The outcome of each request reaches only the log through these callbacks; nothing
            // that follows checks it before continuing.
            ServerClient.CreateRequest("/Business/Project/Startup", null).
                            Success((obj) =>
                            {
                                log.Debug("业务模块成功启动项目");
                            }).
                            Error((ex) =>
                            {
                                log.Error(ex, "业务模块未能成功启动项目");
                            }).Request();

            //创建项目管理器
            ITPManager tpManager = AppSession.GetAppBean("TPManager").GetValue<ITPManager>();
            // Resolved by name from the session at call time rather than injected.
            tpManager.Startup();

            //启动主窗口管理器
            //开机启动完成后调用服务端预先加载主窗口
            log.Debug("调用业务模块启动主窗口");

            ServerClient.CreateRequest("/Business/MainWindow/Startup", null).
                            Success((obj) =>
                            {
                                log.Debug("业务模块成功启动主窗口");
                            }).
                            Error((ex) =>
                            {
                                log.Error(ex, "业务模块未能成功启动主窗口");
                            }).Request();

            log.Debug("蓝川设备管理器应用启动成功");
        }

        public void Shutdown()
        {
            log.Debug("正在关闭蓝川设备管理器应用...");
            //关机完成后关闭服务端

            ServerClient = null;
            // From here on GetService cannot be used, because it dereferences AppSession.
            AppSession = null;

            if( Application != null )
            {
                Application.Dispose();

                Application = null;
            }

            //强制收集垃圾
            GC.Collect();

            log.Debug("蓝川设备管理器应用关闭成功");

            // The factory is disposed last, after the application it generated has already been
            // released.
            if (__AppFactory != null)
            {
                __AppFactory.Dispose();
                __AppFactory = null;

                //强制收集垃圾
                GC.Collect();
            }
        }

        /// <summary>
        /// Resolves any bean by name from the injected session; usable only between injection and
        /// Shutdown.
        /// </summary>
        public T GetService<T>(string name)
        {
            return AppSession.GetAppBean(name).GetValue<T>();
        }
    }
}
