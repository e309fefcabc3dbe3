/*
 * Builds one P600TR instance on each call to Generate, each from a new application made by the
 * factory that the constructor creates once by scanning. Generate pulls the shared host services
 * (GUI stack, language helper, loggers, user role and language) from TAppManager.TApp. It copies
 * them, together with a deep clone of the caller's parameters, into the new session's
 * P600Configuration bean before it resolves the P600TR bean. Dispose disposes the scanned factory
 * once; later calls find it null and do nothing.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Server;
using Newtonsoft.Json.Linq;
using PelmeDor.P600.XML.Impl;
using PelmeDor.Common.XML;
using TorvoLin;

namespace PelmeDor.P600
{
    public class P600TRFactory : ITRFactory
    {
        /// <summary>
        /// 启动应用
        /// </summary>
        private IApplicationFactory ApplicationFactory;
        public P600TRFactory()
        {
            this.ApplicationFactory = new AppScannerImpl().Scan();
        }

        /// <summary>
        /// 生成配置面板
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public ITRInstance Generate(JToken param)
        {
            var application = ApplicationFactory.GenerateApplication();
            var appSession = application.AppSession;

            var languageHelper = TAppManager.TApp.GetService<ILanguageHelper>("LanguageHelper");
            var gui = TAppManager.TApp.GetService<IGUIStack>("GUIStack");
            var logger = TAppManager.TApp.GetService<ILoggerGUIProxy>("LoggerGUI");
            var role = TAppManager.TApp.GetService<int>("UserRole");
            var language = TAppManager.TApp.GetService<string>("Language");        

            //请求激活绑桥组件
            var multiprog = TAppManager.TApp.GetService<IMULTIPROGBridge>("MULTIPROG");

            //请求激活绑桥日志组件
            var multiproglogger = TAppManager.TApp.GetService<IMULTIPROGLogger>("MULTIPROGLogger");

            //初始化配置信息
            var config = appSession.GetAppBean("P600Configuration").GetValue<IP600Configuration>();
            // DeepClone gives the configuration its own copy, so later changes the caller makes to
            // param do not reach it.
            config.Config = param.DeepClone();
            config.UserRole = role;
            config.Language = language;
            config.LanguageHelper = languageHelper;
            config.GUIStack = gui;
            config.LoggerGUI = logger;
            config.MULTIPROG = multiprog;
            config.MULTIPROGLogger = multiproglogger;

            var instance = appSession.GetAppBean("P600TR").GetValue<P600TR>();
            return instance;
        }

        public void Dispose()
        {
            if (ApplicationFactory != null)
            {
                ApplicationFactory.Dispose();
                this.ApplicationFactory = null;
            }
        }
    }
}
