/*
 * Plugin entry point listed in the assembly's TP attribute. Startup builds the application from
 * the scanned factory, reads named services from the host's TAppManager.TApp and copies them onto
 * the TAppConfiguration bean. It then registers the toolbar items with the host's TTSIManager. The
 * configuration is written before any toolbar bean is requested from the session. Dispose releases
 * the application and then the factory that produced it.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Server;
using System;
using TorvoLin;
using ValriNia.Framework;
using ValriNia.Instance.GUI;

[assembly: ValriNia.TP(Types = new[] { typeof(ValriNia.Instance.InstancePluginImpl) })]

namespace ValriNia.Instance
{
    /// <summary>
    /// Holds the factory and the application it generated for the plugin's lifetime; both are null
    /// until Startup runs and again after Dispose.
    /// </summary>
    public class InstancePluginImpl : ITP, IDisposable
    {
        private IApplicationFactory AppFactory;

        private IApplication App;

        public void Startup()
        {
            // The factory must exist before GenerateApplication is called, and the application
            // must exist before its AppSession is read below.
            this.AppFactory = new InstanceAppScannerImpl().Scan();
            this.App = this.AppFactory.GenerateApplication();

            //获取宿主服务
            string _language = TorvoLin.TAppManager.TApp.GetService<string>("Language");
            int _userrole = TorvoLin.TAppManager.TApp.GetService<int>("UserRole");
            TorvoLin.ILanguageHelper _languagehelper = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper");
            TorvoLin.IGUIStack _guistack = TorvoLin.TAppManager.TApp.GetService<TorvoLin.IGUIStack>("GUIStack");
            IGUITask _guitask = TorvoLin.TAppManager.TApp.GetService<IGUITask>("GUITask");
            ITMessageManager _messagemanager = TorvoLin.TAppManager.TApp.GetService<ITMessageManager>("MessageManager");
            TorvoLin.ILoggerGUIProxy _loggergui = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILoggerGUIProxy>("LoggerGUI");
            ITMainWindow _mainwindow = TorvoLin.TAppManager.TApp.GetService<ITMainWindow>("TMainWindow");
            ITSIFactoryManager _tsifactorymanager = TorvoLin.TAppManager.TApp.GetService<ITSIFactoryManager>("TSIFactoryManager");
            ITDSManager _tdsmanager = TorvoLin.TAppManager.TApp.GetService<ITDSManager>("TDSManager");
            ITSTManager _tstmanager = TorvoLin.TAppManager.TApp.GetService<ITSTManager>("TSTManager");
            ITDTManager _tdtmanager = TorvoLin.TAppManager.TApp.GetService<ITDTManager>("TDTManager");
            ITDDFManager _tddfmanager = TorvoLin.TAppManager.TApp.GetService<ITDDFManager>("TDDFManager");
            ITFBUFactoryManager _tfbufactorymanager = TorvoLin.TAppManager.TApp.GetService<ITFBUFactoryManager>("TFBUFactoryManager");
            ITNTPManager _tntpmanager = TorvoLin.TAppManager.TApp.GetService<ITNTPManager>("TNTPManager");
            ITDDLVManager _tddlvmanager = TorvoLin.TAppManager.TApp.GetService<ITDDLVManager>("TDDLVManager");
            ITSTC _tstc = TorvoLin.TAppManager.TApp.GetService<ITSTC>("TSTC");
            ITRSIC _trsic = TorvoLin.TAppManager.TApp.GetService<ITRSIC>("TRSIC");
            ITVSIC _tvsic = TorvoLin.TAppManager.TApp.GetService<ITVSIC>("TVSIC");
            ITDSIC _tdsic = TorvoLin.TAppManager.TApp.GetService<ITDSIC>("TDSIC");
            ITDDCManager _tddcmanager = TorvoLin.TAppManager.TApp.GetService<ITDDCManager>("TDDCManager");
            ITDNFactoryManager _tdnfactorymanager = TorvoLin.TAppManager.TApp.GetService<ITDNFactoryManager>("TDNFactoryManager");
            ITDNCManager _tdncmanager = TorvoLin.TAppManager.TApp.GetService<ITDNCManager>("TDNCManager");
            // The TTSIManager is not copied into the configuration; it is used only to register
            // the toolbar items at the end.
            ITTSIManager _ttsimanager = TorvoLin.TAppManager.TApp.GetService<ITTSIManager>("TTSIManager");

            //写入插件配置
            IAppSession _appsession = this.App.AppSession;
            // The configuration bean comes from the session of the application generated above;
            // each host service goes to the matching property, with the TRSIC, TVSIC and TDSIC
            // services stored as RSIC, VSIC and DSIC.
            ITAppConfiguration _appconfig = _appsession.GetAppBean("TAppConfiguration").GetValue<ITAppConfiguration>();
            _appconfig.Language = _language;
            _appconfig.UserRole = _userrole;
            _appconfig.LanguageHelper = _languagehelper;
            _appconfig.GUIStack = _guistack;
            _appconfig.GUITask = _guitask;
            _appconfig.MessageManager = _messagemanager;
            _appconfig.LoggerGUI = _loggergui;
            _appconfig.MainWindow = _mainwindow;
            _appconfig.TSTManager = _tstmanager;
            _appconfig.TSIFactoryManager = _tsifactorymanager;
            _appconfig.TDSManager = _tdsmanager;
            _appconfig.TDTManager = _tdtmanager;
            _appconfig.TDDFManager = _tddfmanager;
            _appconfig.TFBUFactoryManager = _tfbufactorymanager;
            _appconfig.TNTPManager = _tntpmanager;
            _appconfig.TDDLVManager = _tddlvmanager;
            _appconfig.TSTC = _tstc;
            _appconfig.RSIC = _trsic;
            _appconfig.VSIC = _tvsic;
            _appconfig.DSIC = _tdsic;
            _appconfig.TDDCManager = _tddcmanager;
            _appconfig.TDNFactoryManager = _tdnfactorymanager;
            _appconfig.TDNCManager = _tdncmanager;

            //工具栏控件
            RefreshTDDListButton _refreshtddlistbutton = _appsession.GetAppBean("RefreshTDDListButton").GetValue<RefreshTDDListButton>();
            // Buttons and combo boxes come from the session as beans, while the separators, which
            // carry no attributes, are constructed directly.
            TSTSeparator _tstseparator = new TSTSeparator();
            TSTComboBox _tstcombobox = _appsession.GetAppBean("TSTComboBox").GetValue<TSTComboBox>();
            TSIComboBox _tsicombobox = _appsession.GetAppBean("TSIComboBox").GetValue<TSIComboBox>();
            RefreshTSIButton _refreshtsibutton = _appsession.GetAppBean("RefreshTSIButton").GetValue<RefreshTSIButton>();
            TDTSeparator _tdtseparator = new TDTSeparator();
            TDTFilterButton _tdtfilterbutton = _appsession.GetAppBean("TDTFilterButton").GetValue<TDTFilterButton>();
            TMFSeparator _tmfseparator = new TMFSeparator();
            TFBUButton _tfbubutton = _appsession.GetAppBean("TFBUButton").GetValue<TFBUButton>();
            TNTPButton _tntpbutton = _appsession.GetAppBean("TNTPButton").GetValue<TNTPButton>();
            TEFSeparator _tefseparator = new TEFSeparator();

            // Items are added in a fixed sequence; their own order numbers are 0 for
            // RefreshTDDListButton and 1 to 4 for TSTSeparator, TDTSeparator, TMFSeparator and
            // TEFSeparator, and TDTFilterButton names TDTSeparator as its parent.
            _ttsimanager.AddTSI(_refreshtddlistbutton);
            _ttsimanager.AddTSI(_tstseparator);
            _ttsimanager.AddTSI(_tstcombobox);
            _ttsimanager.AddTSI(_tsicombobox);
            _ttsimanager.AddTSI(_refreshtsibutton);
            _ttsimanager.AddTSI(_tdtseparator);
            _ttsimanager.AddTSI(_tdtfilterbutton);
            _ttsimanager.AddTSI(_tmfseparator);
            _ttsimanager.AddTSI(_tfbubutton);
            _ttsimanager.AddTSI(_tntpbutton);
            _ttsimanager.AddTSI(_tefseparator);
        }

        /// <summary>
        /// Releases the application before the factory that generated it; nulling each field makes
        /// a second call, or a call without Startup, do nothing.
        /// </summary>
        public void Dispose()
        {
            if (this.App != null)
            {
                this.App.Dispose();
                this.App = null;
            }

            if (this.AppFactory != null)
            {
                this.AppFactory.Dispose();
                this.AppFactory = null;
            }
        }
    }
}
