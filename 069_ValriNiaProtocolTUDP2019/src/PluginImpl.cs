/*
 * Registers this protocol's components with the host when the host calls Startup. It first scans
 * two assemblies into an application factory and builds an application from it. It then fetches
 * shared services from TApp by name and hands them to the application's AppConfiguration bean.
 * Next it takes the TNTP, TDDLVFactory, TSIFactory, TDIFactory and TDS beans from the application
 * session and adds each to the matching host manager, and it registers one scan type named
 * Network. Dispose releases the application before its factory.
 */
using System;

using Mimevan.Tools.App.Local;
using Mimevan.Tools.Server;
using Newtonsoft.Json.Linq;
using NLog;

using ValriNia.Framework.Impl;

using TorvoLin;
using static TorvoLin.TAppManager;

[assembly: ValriNia.TP(Types = new[] { typeof(ValriNia.Protocol.TUDP2019.PluginImpl) })]

namespace ValriNia.Protocol.TUDP2019
{
    public class PluginImpl : ITP, IDisposable
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        private IApplicationFactory AppFactory;

        private IApplication App;

        #region ITP 成员

        public void Startup()
        {
            // The factory has to exist before GenerateApplication runs, and App has to exist
            // before its AppSession is read below.
            AppFactory = new ProtocolAppScannerImpl().Scan();
            App = AppFactory.GenerateApplication();

            //系统组件(核心组件-LPF)
            string language = TApp.GetService<string>("Language");
            TorvoLin.ILanguageHelper languageHelper = TApp
                .GetService<TorvoLin.ILanguageHelper>("LanguageHelper");
            TorvoLin.IGUIStack guiStack = TApp.GetService<TorvoLin.IGUIStack>("GUIStack");
            //-TNTP
            ITNTPManager tnpm = TApp.GetService<ITNTPManager>("TNTPManager");
            //-TSIFactory
            ITSIFactoryManager tsifm = TApp.GetService<ITSIFactoryManager>("TSIFactoryManager");
            //-TST
            ITSTManager tstm = TApp.GetService<ITSTManager>("TSTManager");
            //-TDS
            ITDSManager tdsm = TApp.GetService<ITDSManager>("TDSManager");
            //-TDIFactory
            ITDIFactoryManager tdifm = TApp.GetService<ITDIFactoryManager>("TDIFactoryManager");
            //-TDDFactory
            ITDDFactoryManager tddfm = TApp.GetService<ITDDFactoryManager>("TDDFactoryManager");
            //-TDSIC
            ITDSIC tdsic = TApp.GetService<ITDSIC>("TDSIC");
            //-TDNC
            ITDNCManager tdncm = TApp.GetService<ITDNCManager>("TDNCManager");
            //-TDDLVFactory
            ITDDLVFactoryManager tddlvfm = TApp.GetService<ITDDLVFactoryManager>("TDDLVFactoryManager");
            //-AppEngine
            ITAppEngine ae = TApp.GetService<ITAppEngine>("AppEngine");
            
            IAppSession appSession = App.AppSession;

            //系统组件(配置组件-TAC)
            ITAppConfiguration tac = appSession.GetAppBean("AppConfiguration").GetValue<ITAppConfiguration>();
            // Fills the configuration bean with the host services fetched above, before any bean
            // from this application is handed to a host manager.
            tac.Language = language;
            tac.LanguageHelper = languageHelper;
            tac.GUIStack = guiStack;
            tac.TDIFactoryManager = tdifm;
            tac.TDDFactoryManager = tddfm;
            tac.TDSIC = tdsic;
            tac.TDNCManager = tdncm;
            tac.AppEngine = ae;

            //-TNTP
            ITNTP tntp = appSession.GetAppBean("TNTP").GetValue<ITNTP>();
            // Each bean comes from the same application session and is added to the host-wide
            // manager of its kind.
            tnpm.AddTNTP(tntp);

            //-TDDLVFactory
            ITDDLVFactory tddlvf = appSession.GetAppBean("TDDLVFactory").GetValue<ITDDLVFactory>();
            tddlvfm.AddFactory(tddlvf);

            //-TSIFactory
            ITSIFactory tsif = appSession.GetAppBean("TSIFactory").GetValue<ITSIFactory>();
            tsifm.AddFactory(tsif);

            //-TST
            JToken tstJToken = new JObject();
            // The display name goes through the host's language helper. Value "Network" is the
            // ScanType string that every factory in this protocol returns, and OrderNumber is 0.
            string networkName = languageHelper.Translate("${Protocol.TUDP2019.ScanType.Network.Name}");
            tstJToken["Name"] = networkName;
            tstJToken["Value"] = "Network";
            tstJToken["OrderNumber"] = 0;
            tstm.AddTST(tstJToken);

            //-TDIFactory
            ITDIFactory tdif = appSession.GetAppBean("TDIFactory").GetValue<ITDIFactory>();
            tdifm.AddFactory(tdif);

            //-TDS
            ITDS tds = appSession.GetAppBean("TDS").GetValue<ITDS>();
            tdsm.AddTDS(tds);
        }

        public void Dispose()
        {
            // App is released before AppFactory, the reverse of the order they were made in. Each
            // field is nulled, so a second call does nothing.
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

        #endregion ITP 成员
    }
}
