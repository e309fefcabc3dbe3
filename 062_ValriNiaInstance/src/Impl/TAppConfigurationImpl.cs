/*
 * Holds the application's global settings and service references as plain get/set properties, each
 * backed by a private field and tagged with an AppConfig name. The class itself carries the name
 * TAppConfiguration and the type ITAppConfiguration. Several tag names differ from the property
 * names: MainWindow is tagged TMainWindow, and RSIC, VSIC and DSIC get a T prefix plus an explicit
 * Type. LoggerGUI is listed under both LoggerGUIProxy and LoggerGUI. Setters store values without
 * checks, so null is accepted. Dispose only drops references and does not dispose the referenced
 * objects.
 */
using Mimevan.Tools.Config.Local;
using System;
using TorvoLin;
using ValriNia.Framework;


namespace ValriNia.Instance.Impl
{
    /// <summary>
    /// 管理中心全局配置实现
    /// </summary>
    [AppConfig(Name = "TAppConfiguration", Type = typeof(ITAppConfiguration))]
    public class TAppConfigurationImpl : ITAppConfiguration, IDisposable
    {

        /// <summary>
        /// 语言缩写名称
        /// </summary>
        private string __Language;

        /// <summary>
        /// 用户角色
        /// </summary>
        private int __UserRole;

        /// <summary>
        /// 多语言管理器
        /// </summary>
        private TorvoLin.ILanguageHelper __LanguageHelper;

        /// <summary>
        /// GUI容器管理器
        /// </summary>
        private TorvoLin.IGUIStack __GUIStack;

        /// <summary>
        /// GUI任务管理器
        /// </summary>
        private IGUITask __GUITask;
        /// <summary>
        /// 消息管理器
        /// </summary>
        private ITMessageManager __MessageManager;

        /// <summary>
        /// GUI日志
        /// </summary>
        private TorvoLin.ILoggerGUIProxy __LoggerGUI;

        /// <summary>
        /// 主窗口
        /// </summary>
        private ITMainWindow __MainWindow;

        /// <summary>
        /// 扫描仪工厂管理器
        /// </summary>
        private ITSIFactoryManager __TSIFactoryManager;

        /// <summary>
        /// 设备驱动服务管理器
        /// </summary>
        private ITDSManager __TDSManager;

        /// <summary>
        /// 扫描器服务管理器
        /// </summary>
        private ITSTManager __TSTManager;

        /// <summary>
        /// 设备信息服务管理器
        /// </summary>
        private ITDTManager __TDTManager;

        /// <summary>
        /// 文件服务管理器
        /// </summary>
        private ITDDFManager __TDDFManager;

        /// <summary>
        /// 取图驱动服务工厂管理器
        /// </summary>
        private ITFBUFactoryManager __TFBUFactoryManager;

        /// <summary>
        /// 系统校时服务管理器
        /// </summary>
        private ITNTPManager __TNTPManager;

        /// <summary>
        /// 采集管理器
        /// </summary>
        private ITDDLVManager __TDDLVManager;

        /// <summary>
        /// 扫描控制器
        /// </summary>
        private ITSTC __TSTC;

        /// <summary>
        /// 扫描配置器
        /// </summary>
        private ITRSIC __RSIC;

        /// <summary>
        /// 视角配置器
        /// </summary>
        private ITVSIC __VSIC;

        /// <summary>
        /// 测头管理逻辑层接口
        /// </summary>
        private ITDSIC __DSIC;

        /// <summary>
        /// 设备信息中心管理器
        /// </summary>
        private ITDDCManager __TDDCManager;

        /// <summary>
        /// 设备网卡工厂管理器
        /// </summary>
        private ITDNFactoryManager __TDNFactoryManager;

        /// <summary>
        /// DHCP逻辑服务器端
        /// </summary>
        private ITDNCManager __TDNCManager;

        /// <summary>
        /// 语言缩写名称
        /// </summary>
        [AppConfig(Name = "Language")]
        public string Language
        {
            // Language code string. It is null before it is set and after Dispose.
            get { return __Language; }
            set { __Language = value; }
        }

        /// <summary>
        /// 用户角色
        /// </summary>
        [AppConfig(Name = "UserRole")]
        public int UserRole
        {
            // An int, so it defaults to 0, and Dispose leaves it unchanged.
            get { return __UserRole; }
            set { __UserRole = value; }
        }

        /// <summary>
        /// 多语言管理器
        /// </summary>
        [AppConfig(Name = "LanguageHelper")]
        public TorvoLin.ILanguageHelper LanguageHelper
        {
            // Tagged LanguageHelper, the same name that UpdateDHCPActuatorImpl and
            // ShutdownDHCPActuatorImpl request as an AppResource.
            get { return __LanguageHelper; }
            set { __LanguageHelper = value; }
        }

        /// <summary>
        /// GUI容器管理器
        /// </summary>
        [AppConfig(Name = "GUIStack")]
        public TorvoLin.IGUIStack GUIStack
        {
            get { return __GUIStack; }
            set { __GUIStack = value; }
        }

        /// <summary>
        /// GUI任务管理器
        /// </summary>
        [AppConfig(Name = "GUITask")]
        public IGUITask GUITask
        {
            get { return __GUITask; }
            set { __GUITask = value; }
        }
        /// <summary>
        /// 消息管理器
        /// </summary>
        [AppConfig(Name = "MessageManager")]
        public ITMessageManager MessageManager
        {
            get { return __MessageManager; }
            set { __MessageManager = value; }
        }

        /// <summary>
        /// GUI日志
        /// </summary>
        [AppConfig(Names = new string[] { "LoggerGUIProxy", "LoggerGUI" })]
        public TorvoLin.ILoggerGUIProxy LoggerGUI
        {
            // Two names for one value. The actuators request it as LoggerGUIProxy, and
            // UpdateDHCPActuatorImpl sets its LoggerGUI member to route messages to a task dialog.
            get { return __LoggerGUI; }
            set { __LoggerGUI = value; }
        }

        /// <summary>
        /// 主窗口
        /// </summary>
        [AppConfig(Name = "TMainWindow")]
        public ITMainWindow MainWindow
        {
            // The property is MainWindow but the config name is TMainWindow, so lookups by name
            // must use TMainWindow.
            get { return __MainWindow; }
            set { __MainWindow = value; }
        }

        /// <summary>
        /// 扫描仪工厂管理器
        /// </summary>
        [AppConfig(Name = "TSIFactoryManager")]
        public ITSIFactoryManager TSIFactoryManager
        {
            get { return __TSIFactoryManager; }
            set { __TSIFactoryManager = value; }
        }

        /// <summary>
        /// 设备驱动服务管理器
        /// </summary>
        [AppConfig(Name = "TDSManager")]
        public ITDSManager TDSManager
        {
            // Tagged TDSManager, the name DeviceScanActuatorImpl requests. That class calls
            // Shutdown and then Startup on it in every Scan.
            get { return __TDSManager; }
            set { __TDSManager = value; }
        }

        /// <summary>
        /// 扫描器服务管理器
        /// </summary>
        [AppConfig(Name = "TSTManager")]
        public ITSTManager TSTManager
        {
            get { return __TSTManager; }
            set { __TSTManager = value; }
        }

        /// <summary>
        /// 设备信息服务管理器
        /// </summary>
        [AppConfig(Name = "TDTManager")]
        public ITDTManager TDTManager
        {
            get { return __TDTManager; }
            set { __TDTManager = value; }
        }

        /// <summary>
        /// 文件服务管理器
        /// </summary>
        [AppConfig(Name = "TDDFManager")]
        public ITDDFManager TDDFManager
        {
            get { return __TDDFManager; }
            set { __TDDFManager = value; }
        }

        /// <summary>
        /// 取图驱动服务工厂管理器
        /// </summary>
        [AppConfig(Name = "TFBUFactoryManager")]
        public ITFBUFactoryManager TFBUFactoryManager
        {
            get { return __TFBUFactoryManager; }
            set { __TFBUFactoryManager = value; }
        }

        /// <summary>
        /// 系统校时服务管理器
        /// </summary>
        [AppConfig(Name = "TNTPManager")]
        public ITNTPManager TNTPManager
        {
            // Tagged TNTPManager, the resource whose Startup NTPActuatorImpl calls for time
            // synchronization.
            get { return __TNTPManager; }
            set { __TNTPManager = value; }
        }

        /// <summary>
        /// 采集管理器
        /// </summary>
        [AppConfig(Name = "TDDLVManager")]
        public ITDDLVManager TDDLVManager
        {
            get { return __TDDLVManager; }
            set { __TDDLVManager = value; }
        }

        /// <summary>
        /// 扫描控制器
        /// </summary>
        [AppConfig(Name = "TSTC")]
        public ITSTC TSTC
        {
            get { return __TSTC; }
            set { __TSTC = value; }
        }

        /// <summary>
        /// 扫描配置器
        /// </summary>
        [AppConfig(Name = "TRSIC", Type = typeof(ITRSIC))]
        public ITRSIC RSIC
        {
            // Config name TRSIC with Type ITRSIC. The T prefix appears only in the name, not in
            // the property.
            get { return __RSIC; }
            set { __RSIC = value; }
        }

        /// <summary>
        /// 视角配置器
        /// </summary>
        [AppConfig(Name = "TVSIC", Type = typeof(ITVSIC))]
        public ITVSIC VSIC
        {
            // Same pattern as RSIC: named TVSIC and typed ITVSIC.
            get { return __VSIC; }
            set { __VSIC = value; }
        }

        /// <summary>
        /// 测头管理逻辑层接口
        /// </summary>
        [AppConfig(Name = "TDSIC", Type = typeof(ITDSIC))]
        public ITDSIC DSIC
        {
            // Named TDSIC and typed ITDSIC, following RSIC and VSIC.
            get { return __DSIC; }
            set { __DSIC = value; }
        }

        /// <summary>
        /// 设备信息中心管理器
        /// </summary>
        [AppConfig(Name = "TDDCManager")]
        public ITDDCManager TDDCManager
        {
            get { return __TDDCManager; }
            set { __TDDCManager = value; }
        }

        /// <summary>
        /// 设备网卡工厂管理器
        /// </summary>
        [AppConfig(Name = "TDNFactoryManager")]
        public ITDNFactoryManager TDNFactoryManager
        {
            get { return __TDNFactoryManager; }
            set { __TDNFactoryManager = value; }
        }

        /// <summary>
        /// DHCP逻辑服务器端
        /// </summary>
        [AppConfig(Name = "TDNCManager")]
        public ITDNCManager TDNCManager
        {
            // TDNCManager is the last property and also the last field Dispose clears.
            get { return __TDNCManager; }
            set { __TDNCManager = value; }
        }

        /// <summary>
        /// 释放资源
        /// </summary>
        public void Dispose()
        {
            // Each listed field is set to null so this object stops holding it. The referenced
            // objects are not shut down here, and the matching getters return null afterwards.
            __Language = null;
            __LanguageHelper = null;
            __GUIStack = null;
            // Only the proxy reference is dropped. Any ILoggerGUI already assigned into the proxy
            // is not touched here.
            __LoggerGUI = null;
            __MainWindow = null;
            __TSIFactoryManager = null;
            __TDSManager = null;
            __TSTManager = null;
            __TDTManager = null;
            __TDDFManager = null;
            __TFBUFactoryManager = null;
            __TNTPManager = null;
            __TDDLVManager = null;
            __TSTC = null;
            __RSIC = null;
            __VSIC = null;
            __DSIC = null;
            __TDDCManager = null;
            __TDNFactoryManager = null;
            // Nothing else runs in Dispose, so a second call only clears fields that are already
            // null.
            __TDNCManager = null;
        }
    }
}
