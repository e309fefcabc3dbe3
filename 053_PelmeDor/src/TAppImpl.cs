/*
 * Application object that the session provides as the "TApp" bean; AppResource injection fills its
 * session, server client and application fields. Startup and Shutdown each send one request to the
 * business module and log whichever of the success or error callbacks runs. Shutdown then disposes
 * the application and the factory that produced it. GetService looks up other beans by name.
 */
namespace PelmeDor
{
    using Mimevan.Tools.App.Local;
    using Mimevan.Tools.Config.Local;
    using Mimevan.Tools.CSS.Local;
    using Mimevan.Tools.Server;
    using NLog;
    using Newtonsoft.Json.Linq;
    using System;

    /// <summary>
    /// CFM配置应用
    /// </summary>
    [AppConfig(Name = "TApp", Type = typeof(ITApp))]
    public class TAppImpl : ITApp
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IAppSession AppSession;

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource]
        public IApplication Application;

        private ITAppFactory __AppFactory;

        public ITAppFactory AppFactory
        {
            get { return __AppFactory; }
            set { this.__AppFactory = value; }
        }

        /// <summary>
        /// 应用启动
        /// </summary>
        public void Startup()
        {
            log.Debug("Sytavik Application Startup...");

            log.Debug("调用业务模块启动项目");
            this.ServerClient
                .CreateRequest("/Business/Project/Startup", null)
                .Success(_ =>
                {
                    log.Debug("业务模块成功启动项目");
                })
                .Error(ex =>
                {
                    log.Error(ex, "业务模块未能成功启动项目");
                })
                .Request();

            // Written once Request() returns, whichever callback ran.
            log.Debug("Sytavik Application Starp Succeeded.");
        }

        /// <summary>
        /// 应用关闭
        /// </summary>
        public void Shutdown()
        {
            log.Debug("Sytavik Application Shutdown...");

            log.Debug("调用业务模块关闭项目");
            this.ServerClient
                .CreateRequest("/Business/Project/Shutdown", null)
                .Success(_ =>
                {
                    log.Debug("业务模块成功关闭项目");
                })
                .Error(ex =>
                {
                    log.Error(ex, "业务模块未能成功关闭项目");
                })
                .Request();

            // The application is disposed before the factory that generated it. The factory's
            // field is then cleared, so a repeated Shutdown does not dispose it again.
            if (this.Application != null)
            {
                this.Application.Dispose();
            }
            GC.Collect();
            log.Debug("Sytavik Application Shutdown Succeeded.");

            if (this.__AppFactory != null)
            {
                this.__AppFactory.Dispose();
                this.__AppFactory = null;
                GC.Collect();
            }
        }


        #region ClientApplication API

        /// <summary>
        /// 获取服务
        /// </summary>
        public T GetService<T>(string name)
        {
            // Resolves through the same session that supplies the injected fields and converts the
            // bean's value to T.
            return this.AppSession.GetAppBean(name).GetValue<T>();
        }

        #endregion
    }
}
