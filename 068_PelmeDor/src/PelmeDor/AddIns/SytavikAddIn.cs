using SYRITIALib;
using System;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using PelmeDor;
using TorvoLin;

namespace PelmeDor.AddIns
{
    /// <summary>
    /// Host-facing COM add-in. The host calls OnConnection first, OnStartupComplete after it
    /// starts, and OnBeginShutdown before it exits.
    /// </summary>
    public class SytavikAddIn : ISyritiaAddIn
    {
        public void OnConnection(object Application, SyritiaConnectMode ConnectMode, object AddInInst, ref System.Array Custom)
        {
            // Logging and the add-in's application come first: everything below reaches the app.
#if DEBUG
            string logConfig = LogConfigurationManager.GetDevelopmentLogConfig();
#else
            string logConfig = LogConfigurationManager.GetProductionLogConfig();
#endif
            NLog.LogManager.Configuration = new NLog.Config.XmlLoggingConfiguration(System.Xml.XmlReader.Create(new System.IO.StringReader(logConfig)), null);
            TAppManager.TApp = new TAppFactoryImpl().Generate();

            #region 获取MULTIPROG程序
            Debug.WriteLine("消息：获取MULTIPROG程序");
            var app = Application as SYRITIALib.Application;
            // The bridge gets the host application before Startup, so services started there can
            // reach it.
            IMULTIPROGBridge MULTIPROGBridge = TAppManager.TApp.GetService<IMULTIPROGBridge>("MULTIPROG");
            MULTIPROGBridge.Application = app;

            #endregion


            #region 获取本地语言设置
            Debug.WriteLine("消息：获取本地语言设置");
            string Language = "en-US";
            Property prop = app.Properties.Item(SyritiaApplicationProperty.syritiaApCurrentLocale);
            // Only locale ID 2052 selects zh-CN. Any other value keeps en-US. A non-numeric value
            // throws here.
            if (Convert.ToInt32(prop.Value.ToString()) == 2052)
            {
                Language = "zh-CN";
            }
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(Language);
            MULTIPROGBridge.Language = Language;
            #endregion

            Property express = app.Properties.Item(SyritiaApplicationProperty.syritiaApIsMultiprogExpress);
            MULTIPROGBridge.IsExpress = Convert.ToBoolean(express.Value);

            // Runs after the bridge's application and language are set, so services started here
            // see both.
            TAppManager.TApp.Startup();
        }

        public void OnDisconnection(SyritiaDisconnectMode RemoveMode, ref System.Array Custom)
        {
            
        }

        public void OnAddInsUpdate(ref System.Array Custom)
        {
          
        }

        public void OnStartupComplete(ref System.Array Custom)
        {
            // Subscribing waits until the host has fully started.
            var comService = TAppManager.TApp.GetService<ITOManager>("TOManager");
            comService.Advise();
        }

        public void OnBeginShutdown(ref System.Array Custom)
        {
            // Unsubscribe while the service is still reachable, before Shutdown tears the services
            // down.
            var comService = TAppManager.TApp.GetService<ITOManager>("TOManager");
            comService.Unadvise();

            TAppManager.Shutdown();
        }
    }
}
