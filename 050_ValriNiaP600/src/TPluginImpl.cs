/*
 * Plugin entry point, named by the assembly-level attribute, that wires P600 support into the
 * host. Startup scans the plugin's beans into an application and copies host services into the
 * shared configuration bean. It then registers the plugin's network, subsystem, data source,
 * device and FBU factories with the host managers and adds four device type templates. Dispose
 * tears down the application and then its factory.
 */
using Mimevan.Tools.Server;
using Newtonsoft.Json.Linq;
using NLog;
using ValriNia.Framework.Impl;
using ValriNia.P600;
using TorvoLin;
using static TorvoLin.TAppManager;

[assembly: ValriNia.TP(Types = new[] { typeof(ValriNia.P600.TPluginImpl) })]

namespace ValriNia.P600
{
    /// <summary>
    /// 插件入口
    /// </summary>
    public class TPluginImpl : ITP
    {
        private static Logger log = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Only Startup sets these two fields, and only Dispose releases them.
        /// </summary>
        IApplicationFactory AppFactory;
        IApplication App;

        public void Startup()
        {
            AppFactory = new TAppScannerImpl().Scan();
            // The application must exist before any bean lookup below, because every plugin bean
            // is resolved through App.AppSession.
            App = AppFactory.GenerateApplication();

            // TApp, imported statically from TAppManager, resolves host services by name.
            string Language = TApp.GetService<string>("Language");
            int UserRole = TApp.GetService<int>("UserRole");
            TorvoLin.ILanguageHelper LanguageHelper = TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper");
            TorvoLin.IGUIStack GUIStack = TApp.GetService<TorvoLin.IGUIStack>("GUIStack");
            MainWindowForm mainWindow = TApp.GetService<MainWindowForm>("MainWindowForm");
            // Appends a suffix to the main window's title, so each call to Startup appends it
            // again.
            mainWindow.Text += "------DCP";

            //网络管理器
            ITNTPManager TNTPManager = TApp.GetService<ITNTPManager>("TNTPManager");
            //子系统工厂管理器
            ITSIFactoryManager TSIFactoryManager = TApp.GetService<ITSIFactoryManager>("TSIFactoryManager");
            //子系统数据源管理器
            ITDSManager TDSManager = TApp.GetService<ITDSManager>("TDSManager");
            //TDI工厂管理器
            ITDIFactoryManager TDIFactoryManager = TApp.GetService<ITDIFactoryManager>("TDIFactoryManager");
            //TDD工厂管理器
            ITDDFactoryManager TDDFactoryManager = TApp.GetService<ITDDFactoryManager>("TDDFactoryManager");
            //TDDC工厂管理器
            ITDDCFactoryManager TDDCFactoryManager = TApp.GetService<ITDDCFactoryManager>("TDDCFactoryManager");
            //TDN工厂管理器
            ITDNFactoryManager TDNFactoryManager = TApp.GetService<ITDNFactoryManager>("TDNFactoryManager");
            //TDT管理器
            ITDTManager TDTManager = TApp.GetService<ITDTManager>("TDTManager");
            //FBU工厂管理器
            ITFBUFactoryManager TFBUFactoryManager = TApp.GetService<ITFBUFactoryManager>("TFBUFactoryManager");
            //应用程序引擎
            ITAppEngine AppEngine = TApp.GetService<ITAppEngine>("AppEngine");

            //应用程序会话
            Mimevan.Tools.App.Local.IAppSession AppSession = App.AppSession;
            //程序配置
            ITAppConfiguration AppConfiguration = AppSession.GetAppBean("AppConfiguration").GetValue<ITAppConfiguration>();
            // Every property of the configuration bean is filled here from the host values fetched
            // above, before any factory is handed to a manager.
            AppConfiguration.Language = Language;
            AppConfiguration.UserRole = UserRole;
            AppConfiguration.LanguageHelper = LanguageHelper;
            AppConfiguration.GUIStack = GUIStack;
            AppConfiguration.TDIFactoryManager = TDIFactoryManager;
            AppConfiguration.TDDFactoryManager = TDDFactoryManager;
            AppConfiguration.AppEngine = AppEngine;
            //TNTP
            ITNTP TNTP = AppSession.GetAppBean("TNTP").GetValue<ITNTP>();
            // Each plugin bean is resolved from the session by name and added to the matching host
            // manager.
            TNTPManager.AddTNTP(TNTP);
            //TSI
            ITSIFactory TSIFactory = AppSession.GetAppBean("TSIFactory").GetValue<ITSIFactory>();
            TSIFactoryManager.AddFactory(TSIFactory);
            //TDI
            ITDIFactory TDIFactory = AppSession.GetAppBean("TDIFactory").GetValue<ITDIFactory>();
            TDIFactoryManager.AddFactory(TDIFactory);
            //TDS
            ITDS TDS = AppSession.GetAppBean("TDS").GetValue<ITDS>();
            TDSManager.AddTDS(TDS);
            //DD
            ITDDFactory TDDFactory = AppSession.GetAppBean("TDDFactory").GetValue<ITDDFactory>();
            TDDFactoryManager.AddFactory(TDDFactory);
            //DDC
            ITDDCFactory TDDCFactory = AppSession.GetAppBean("TDDCFactory").GetValue<ITDDCFactory>();
            TDDCFactoryManager.AddFactory(TDDCFactory);
            //DN
            ITDNFactory TDNFactory = AppSession.GetAppBean("TDNFactory").GetValue<ITDNFactory>();
            TDNFactoryManager.AddFactory(TDNFactory);
            //FBU
            ITFBUFactory TCI610FBUFactory = AppSession.GetAppBean("TCI610FBUFactory").GetValue<ITFBUFactory>();
            // Three FBU factories are registered under the bean names that the TDT templates below
            // refer to in their TFBUFactory field.
            TFBUFactoryManager.AddFactory(TCI610FBUFactory);
            ITFBUFactory TPU620FBUFactory = AppSession.GetAppBean("TPU620FBUFactory").GetValue<ITFBUFactory>();
            TFBUFactoryManager.AddFactory(TPU620FBUFactory);
            ITFBUFactory TPU730FBUFactory = AppSession.GetAppBean("TPU730FBUFactory").GetValue<ITFBUFactory>();
            TFBUFactoryManager.AddFactory(TPU730FBUFactory);

            #region TDT
            //CI610     
            JToken param0 = new JObject();
            param0["Name"] = "CI610";
            param0["Value"] = "CI610";
            param0["ScanType"] = "Network";
            param0["ProductFamily"] = "P600";
            param0["DeviceType"] = "CI610";
            param0["ScanProtocol"] = "TDCP2024";
            param0["TFBUFactory"] = "TCI610FBUFactory";
            TDTManager.AddTDT(param0);
            //PU620     
            JToken param1 = new JObject();
            param1["Name"] = "PU620";
            param1["Value"] = "PU620";
            param1["ScanType"] = "Network";
            param1["ProductFamily"] = "P600";
            param1["DeviceType"] = "PU620";
            param1["ScanProtocol"] = "TDCP2024";
            param1["TFBUFactory"] = "TPU620FBUFactory";
            TDTManager.AddTDT(param1);
            //PU730     
            JToken param2 = new JObject();
            param2["Name"] = "PU730";
            param2["Value"] = "PU730";
            param2["ScanType"] = "Network";
            param2["ProductFamily"] = "P600";
            param2["DeviceType"] = "PU730";
            param2["ScanProtocol"] = "TDCP2024";
            param2["TFBUFactory"] = "TPU730FBUFactory";
            TDTManager.AddTDT(param2);
            //CI730     
            JToken param3 = new JObject();
            param3["Name"] = "CI730";
            param3["Value"] = "CI730";
            param3["ScanType"] = "Network";
            param3["ProductFamily"] = "P600";
            param3["DeviceType"] = "CI730";
            param3["ScanProtocol"] = "TDCP2024";
            // CI730 names TPU620FBUFactory, the PU620 data-link factory.
            param3["TFBUFactory"] = "TPU620FBUFactory";
            TDTManager.AddTDT(param3);
            #endregion
        }

        public void Dispose()
        {
            // The null checks make Dispose do nothing before Startup or on a second call.
            if (null != App)
            {
                App.Dispose();
                App = null;
            }
            if (null != AppFactory)
            {
                AppFactory.Dispose();
                AppFactory = null;
            }
        }
    }
}
