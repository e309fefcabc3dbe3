/*
 * Starts and stops the P500 plug-in inside the host application. Startup builds an application
 * from the classes found by P500AppScannerImpl and copies host services into that application's
 * session as named beans. It then takes the P500 factories out of the session, hands them to the
 * host's managers and registers two device type descriptions. Dispose releases the application and
 * then the factory that generated it.
 */
using System;
using Mimevan.Tools.Server;
using ValriNia.Common;
using System.IO;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Config.Local;
using Mimevan.Tools.Custom.Local;
using Newtonsoft.Json.Linq;
using NLog;

[assembly: ValriNia.TP(Types = new[] { typeof(ValriNia.P500.P500PluginImpl) })]

namespace ValriNia.P500
{
    public class P500PluginImpl : ITP, IDisposable
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        private IApplicationFactory AppFactory;
        private IApplication App;

        #region ITP implementation
        public void Startup()
        {
            // The application must exist before any later step, since every bean below is read
            // from or added to its session.
            AppFactory = new P500AppScannerImpl().Scan();
            App = AppFactory.GenerateApplication();
            string language = TorvoLin.TAppManager.TApp.GetService<string>("Language");
            string tempDirectory = TorvoLin.TAppManager.TApp.GetService<ITAppConfiguration>("AppConfiguration").TempDirectory;

            TorvoLin.ILanguageHelper languageHelper = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper");
            TorvoLin.IGUIStack guiStack = TorvoLin.TAppManager.TApp.GetService<TorvoLin.IGUIStack>("GUIStack");
            ITDDFactoryManager tddFactoryManager = TorvoLin.TAppManager.TApp.GetService<ITDDFactoryManager>("TDDFactoryManager");
            ITDDCFactoryManager tddcFactoryManager = TorvoLin.TAppManager.TApp.GetService<ITDDCFactoryManager>("TDDCFactoryManager");
            ITDNFactoryManager tdnFactoryManager = TorvoLin.TAppManager.TApp.GetService<ITDNFactoryManager>("TDNFactoryManager");
            ITDTManager tdtManager = TorvoLin.TAppManager.TApp.GetService<ITDTManager>("TDTManager");
            ITFBUFactoryManager  tFBUFactoryManager = TorvoLin.TAppManager.TApp.GetService<ITFBUFactoryManager>("TFBUFactoryManager");

            // Plug-in temporary files go in a P500 subfolder of the host temp directory, e.g. a
            // host temp of /tmp gives /tmp/P500.
            tempDirectory = Path.Combine(tempDirectory, "P500");

            #region Global Utility
            // Host values are wrapped as custom beans and stored under the same names the host
            // service lookups above used.
            IAppSession appSession = App.AppSession;
            appSession.AddBean(new BaseAppCustomBean(language), new string[] { "Language" });
            appSession.AddBean(new BaseAppCustomBean(tempDirectory), new string[] { "TempDirectory" });
            appSession.AddBean(new BaseAppCustomBean(languageHelper), new string[] { "LanguageHelper" });
            appSession.AddBean(new BaseAppCustomBean(guiStack), new string[] { "GUIStack" });
            #endregion

            #region  TDDF
            // The names TDDFactory, TDDCFactory and TDNFactory match AppConfig names declared on
            // P500TDDFactoryImpl, P500TDDCFactoryImpl and P500TDNFactoryImpl.
            ITDDFactory tddFactory = appSession.GetAppBean("TDDFactory").GetValue<ITDDFactory>();
            tddFactoryManager.AddFactory(tddFactory);
            #endregion

            #region  TDDCF
            ITDDCFactory tddcFactory = appSession.GetAppBean("TDDCFactory").GetValue<ITDDCFactory>();
            tddcFactoryManager.AddFactory(tddcFactory);
            #endregion

            #region  TDNF
            ITDNFactory tdnFactory = appSession.GetAppBean("TDNFactory").GetValue<ITDNFactory>();
            tdnFactoryManager.AddFactory(tdnFactory);
            #endregion

            #region  TDT 
            // Each device type is described as a JSON object. The PU510 and CI510 entries differ
            // only in Name, Value and DeviceType, and their ScanType and Protocol equal the values
            // the TDD and TDN factories report.
            JToken pu510TDTParam = new JObject();
            pu510TDTParam["Name"] = "PU510";
            pu510TDTParam["Value"] = "PU510";
            pu510TDTParam["ScanType"] = "Network";
            pu510TDTParam["ProductFamily"] = "P500";
            pu510TDTParam["DeviceType"] = "PU510";
            pu510TDTParam["Protocol"] = "TUDP2019";
            pu510TDTParam["TFBUFactory"] = "P500FBUFactory";
            tdtManager.AddTDT(pu510TDTParam);

            JToken ci510TDTParam = new JObject();
            ci510TDTParam["Name"] = "CI510";
            ci510TDTParam["Value"] = "CI510";
            ci510TDTParam["ScanType"] = "Network";
            ci510TDTParam["ProductFamily"] = "P500";
            ci510TDTParam["DeviceType"] = "CI510";
            ci510TDTParam["Protocol"] = "TUDP2019";
            ci510TDTParam["TFBUFactory"] = "P500FBUFactory";
            tdtManager.AddTDT(ci510TDTParam);
            #endregion

            #region  TFBUF
            // The TFBU factory is fetched under the bean name P500TFBUFactory and registered after
            // the device type entries.
            ITFBUFactory tfbuFactory = appSession.GetAppBean("P500TFBUFactory").GetValue<ITFBUFactory>();
            tFBUFactoryManager.AddFactory(tfbuFactory);
            #endregion
        }
        #endregion

        #region IDisposable implementation
        /// <summary>
        /// The application is disposed before the factory that generated it. Both fields are
        /// nulled, so a repeated Dispose, or one after a failed Startup, skips whatever is already
        /// gone.
        /// </summary>
        public void Dispose()
        {
            if (App != null)
            {
                App.Dispose();
                App = null;
            }
            if (AppFactory != null)
            {
                AppFactory.Dispose();
                AppFactory = null;
            }
        }
        #endregion
    }
}
