/*
 * Bootstraps the plugin. Startup scans this plugin's assemblies into an application factory and
 * creates an application from it. It copies shared host components from TAppManager.TApp into the
 * application session under fixed names. It then pulls the plugin's own beans out of that session
 * and registers each one with the matching host manager. Dispose releases the application and then
 * its factory. All session entries are added before any GetAppBean call, and their names match the
 * [AppResource] names requested by beans such as ScanDeviceRemoterImpl.
 */
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.Server;
using Mimevan.Tools.UI.Local;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Config.Local;
using Mimevan.Tools.Custom.Local;
using Mimevan.Tools.Ex;
using NLog;

using ValriNia.Common;

namespace ValriNia.Protocol.TUDP2019 {
    /// <summary>
    /// Holds the factory and the application created in Startup until Dispose releases them.
    /// </summary>
    public class PluginImpl : ITP {
        #region Logger
        private static Logger log = LogManager.GetCurrentClassLogger();
        #endregion

        #region Startup
        private IApplicationFactory AppFactory;
        private IApplication App;

        public void Startup() {
			// Scan returns a factory built from the common assembly and this plugin's assembly;
			// the application generated from it owns the session used below.
			AppFactory = new ProtocolAppScannerImpl().Scan();
            App = AppFactory.GenerateApplication();

            #region 从TAppManager中获取组件
            //Language
            var language = TAppManager.TApp.Language;
            //LanguageHelper
            var langHelper = TAppManager.TApp.LanguageHelper;
            //GUIStack
            var guiStack = TAppManager.TApp.GUIStack;
            //TNTPManager
            var tntpm = TAppManager.TApp.TNTPManager;
            //TSIFactoryManager
            var tsifm = TAppManager.TApp.TSIFactoryManager;
            //TSTManager
            var tstm = TAppManager.TApp.TSTManager;
            //TDSManager
            var tdsm = TAppManager.TApp.TDSManager;
            //TDIFactoryManager
            var tdifm = TAppManager.TApp.TDIFactoryManager;
            //TDDFactoryManager
            var tddfm = TAppManager.TApp.TDDFactoryManager;
            //TDNCManager
            var tdncm = TAppManager.TApp.TDNCManager;
            //TDNLVFactoryManager
            var tdnlvfm = TAppManager.TApp.TDNLVFactoryManager;
            //TDNLVManager
            var tdnlvm = TAppManager.TApp.TDNLVManager;
            #endregion

            #region 放入模块作用域
            // Every bean added or looked up below goes through this one session, so the names used
            // here must match the names other beans request.
            var appSession = App.AppSession;

            #region Language
            // BaseAppCustomBean wraps an object created elsewhere so it can be stored in the
            // session under the given name.
            appSession.AddBean(new BaseAppCustomBean(language), "Language");
            #endregion

            #region LanguageHelper
            appSession.AddBean(new BaseAppCustomBean(langHelper), "LanguageHelper");
            #endregion

            #region GUIStack
            appSession.AddBean(new BaseAppCustomBean(guiStack), "GUIStack");
            #endregion

            #region TDI
            // TDIFactoryManager, TDDFactoryManager and TDNLVManager are the exact names
            // ScanDeviceRemoterImpl injects through [AppResource].
            appSession.AddBean(new BaseAppCustomBean(tdifm), "TDIFactoryManager");
            #endregion

            #region TDD
            appSession.AddBean(new BaseAppCustomBean(tddfm), "TDDFactoryManager");
            #endregion

            #region TDNC
            appSession.AddBean(new BaseAppCustomBean(tdncm), "TDNCManager");
            #endregion

            #region TDNLV
            appSession.AddBean(new BaseAppCustomBean(tdnlvm), "TDNLVManager");
            #endregion

            #endregion

            #region 注册插件实例

            #region TNTP
            // These lookups use the Name values from the [AppConfig] attributes on TNTPImpl,
            // TDNLVFactoryImpl, TSIFactoryImpl, TDIFactoryImpl and TDSImpl.
            ITNTP tntp = appSession.GetAppBean("TNTP").GetValue<ITNTP>();
            tntpm.AddTNTP(tntp);
            #endregion

            #region TDNLVFactory
            ITDNLVFactory tdnlvf = appSession.GetAppBean("TDNLVFactory").GetValue<ITDNLVFactory>();
            tdnlvfm.AddFactory(tdnlvf);
            #endregion

            #region TSIFactory
            ITSIFactory tsif = appSession.GetAppBean("TSIFactory").GetValue<ITSIFactory>();
            tsifm.AddFactory(tsif);
            #endregion

            #region TST
            // The entry is a plain JSON object; its Value "Network" matches the ScanType reported
            // by TNTPImpl, TSIFactoryImpl, TDSImpl and TDNLVFactoryImpl.
            var tst = new Newtonsoft.Json.Linq.JObject ();
            tst ["Name"] = "网络";
            tst ["Value"] = "Network";
            tst ["OrderNumber"] = 0;
            tstm.AddTST(tst);
            #endregion

            #region TDIFactory
            ITDIFactory tdif = appSession.GetAppBean("TDIFactory").GetValue<ITDIFactory>();
            tdifm.AddFactory(tdif);
            #endregion

            #region TDS
            ITDS tds = appSession.GetAppBean("TDS").GetValue<ITDS>();
            tdsm.AddTDS(tds);
            #endregion

            #endregion
        }
		#endregion

		#region Disposable
		/// <summary>
		/// Disposes the application before its factory, the reverse of creation; each field is set
		/// to null, so a second call does nothing.
		/// </summary>
		public void Dispose() {
            if (App != null) {
                App.Dispose();
                App = null;
            }
            
            if(AppFactory != null) {
                AppFactory.Dispose();
                AppFactory = null;
            }
        }
        #endregion
    }
}
