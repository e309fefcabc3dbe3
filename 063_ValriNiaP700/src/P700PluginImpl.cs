/*
 * Plugs the P700 product family into the host application at startup. It scans and generates a
 * P700 application, puts host services into that application's session as named beans, and hands
 * the session's TDD, TDDC, TDN and tool-module file factories to the matching host managers. It
 * also registers seven network-scanned device types with the host's device-type manager. The
 * assembly attribute lists this class as the plugin type. Dispose releases the application first,
 * then the factory that produced it.
 */
#region Std. using
using System.IO;
using Mimevan.Tools.App;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.Custom;
using Mimevan.Tools.Custom.Local;
using Mimevan.Tools.Server;
using Microsoft.Win32;
using NLog;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
#endregion

[assembly: ValriNia.TP(Types = new[] { typeof(ValriNia.P700.P700PluginImpl) })]

namespace ValriNia.P700
{
    /// <summary>
    /// P700插件实现类。
    /// </summary>
    public class P700PluginImpl : ITP
    {
        /// <summary>
        /// 日志组件
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 应用工厂
        /// </summary>
        private IApplicationFactory AppFactory;

        /// <summary>
        /// 应用
        /// </summary>
        private IApplication App;

        /// <summary>
        /// 启动函数
        /// </summary>
        public void Startup()
        {
            // The application is generated from the scanned factory, so both must exist before
            // AppSession is read below.
            AppFactory = new P700AppScannerImpl().Scan();
            App = AppFactory.GenerateApplication();

            //更新窗体名字
            MainWindowForm mainWindow = TorvoLin.TAppManager.TApp.GetService<MainWindowForm>("MainWindowForm");
            // The suffix is appended rather than assigned, so each call to Startup adds it once
            // more.
            mainWindow.Text += "------UDP";

            //获取应用工具
            string language = TorvoLin.TAppManager.TApp.GetService<string>("Language");
            string tempDirectory = TorvoLin.TAppManager.TApp.GetService<string>("TempPath");
            TorvoLin.ILanguageHelper languageHelper = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper");
            TorvoLin.IGUIStack GUIstack = TorvoLin.TAppManager.TApp.GetService<TorvoLin.IGUIStack>("GUIStack");
            ITDDFactoryManager DDFactoryManager = TorvoLin.TAppManager.TApp.GetService<ITDDFactoryManager>("TDDFactoryManager");
            ITDDCFactoryManager DDCFactoryManager = TorvoLin.TAppManager.TApp.GetService<ITDDCFactoryManager>("TDDCFactoryManager");
            ITDNFactoryManager TDNFactoryManager = TorvoLin.TAppManager.TApp.GetService<ITDNFactoryManager>("TDNFactoryManager");
            ITDTManager TDTManager = TorvoLin.TAppManager.TApp.GetService<ITDTManager>("TDTManager");
            ITFBUFactoryManager TFBUFactoryManager = TorvoLin.TAppManager.TApp.GetService<ITFBUFactoryManager>("TFBUFactoryManager");

            //设置P700应用的临时目录
            tempDirectory = Path.Combine(tempDirectory, "P700");

            //构造应用上下文所需的Bean
            IAppSession appSession = App.AppSession;
            // Beans are added before any factory is taken from the session. The name GUIStack
            // matches the name on the device nodes' AppResource("GUIStack") fields.
            appSession.AddBean(new BaseAppCustomBean(language), new string[] { "Language" });
            // tempDirectory is the host temp path with a P700 subfolder joined by Path.Combine; on
            // Windows, "Temp" becomes "Temp\P700". The folder is not created here.
            appSession.AddBean(new BaseAppCustomBean(tempDirectory), new string[] { "TempDirectory" });
            appSession.AddBean(new BaseAppCustomBean(languageHelper), new string[] { "LanguageHelper" });
            appSession.AddBean(new BaseAppCustomBean(GUIstack), new string[] { "GUIStack" });

            //注册TDD工厂 
            ITDDFactory tddFactory = appSession.GetAppBean("TDDFactory").GetValue<ITDDFactory>();
            // Each factory is a bean of the scanned P700 application, taken from the session and
            // handed to the host manager of the matching kind.
            DDFactoryManager.AddFactory(tddFactory);

            //注册TDDC工厂
            ITDDCFactory tddcFactory = appSession.GetAppBean("TDDCFactory").GetValue<ITDDCFactory>();
            DDCFactoryManager.AddFactory(tddcFactory);

            //注册TDN工厂
            ITDNFactory tdnFactory = appSession.GetAppBean("TDNFactory").GetValue<ITDNFactory>();
            TDNFactoryManager.AddFactory(tdnFactory);

            //注册PU710设备信息
            JToken tdtJToken = new JObject();
            // Every device-type record is a JObject with the same seven keys. Only Name, Value and
            // DeviceType change between the seven records below; ScanType "Network", ProductFamily
            // "P700", ScanProtocol "TUDP2019" and TFBUFactory "P700FBUFactory" are shared.
            tdtJToken["Name"] = "PU710";
            tdtJToken["Value"] = "PU710";
            tdtJToken["ScanType"] = "Network";
            tdtJToken["ProductFamily"] = "P700";
            tdtJToken["DeviceType"] = "PU710";
            tdtJToken["ScanProtocol"] = "TUDP2019";
            tdtJToken["TFBUFactory"] = "P700FBUFactory";
            // Records are added one at a time. Another model needs its own block like this, with
            // its own Name, Value and DeviceType.
            TDTManager.AddTDT(tdtJToken);

            //注册PU730设备信息
            JToken pu730JToken = new JObject();
            pu730JToken["Name"] = "PU730";
            pu730JToken["Value"] = "PU730";
            pu730JToken["ScanType"] = "Network";
            pu730JToken["ProductFamily"] = "P700";
            pu730JToken["DeviceType"] = "PU730";
            pu730JToken["ScanProtocol"] = "TUDP2019";
            pu730JToken["TFBUFactory"] = "P700FBUFactory";
            TDTManager.AddTDT(pu730JToken);

            //注册CI710设备的设备信息
            JToken ci710TokenInfo = new JObject();
            ci710TokenInfo["Name"] = "CI710";
            ci710TokenInfo["Value"] = "CI710";
            ci710TokenInfo["ScanType"] = "Network";
            ci710TokenInfo["ProductFamily"] = "P700";
            ci710TokenInfo["DeviceType"] = "CI710";
            ci710TokenInfo["ScanProtocol"] = "TUDP2019";
            ci710TokenInfo["TFBUFactory"] = "P700FBUFactory";
            // CI710 is registered here as a device type, and its double-click behaviour lives in
            // CI710DeviceNode.
            TDTManager.AddTDT(ci710TokenInfo);

            //注册CI730设备的设备信息
            JToken ci730TokenInfo = new JObject();
            ci730TokenInfo["Name"] = "CI730";
            ci730TokenInfo["Value"] = "CI730";
            ci730TokenInfo["ScanType"] = "Network";
            ci730TokenInfo["ProductFamily"] = "P700";
            ci730TokenInfo["DeviceType"] = "CI730";
            ci730TokenInfo["ScanProtocol"] = "TUDP2019";
            ci730TokenInfo["TFBUFactory"] = "P700FBUFactory";
            TDTManager.AddTDT(ci730TokenInfo);

            //注册CM710设备的设备信息
            JToken cm710TokenInfo = new JObject();
            cm710TokenInfo["Name"] = "CM710";
            cm710TokenInfo["Value"] = "CM710";
            cm710TokenInfo["ScanType"] = "Network";
            cm710TokenInfo["ProductFamily"] = "P700";
            cm710TokenInfo["DeviceType"] = "CM710";
            cm710TokenInfo["ScanProtocol"] = "TUDP2019";
            cm710TokenInfo["TFBUFactory"] = "P700FBUFactory";
            TDTManager.AddTDT(cm710TokenInfo);

            //注册CM720设备的设备信息
            JToken cm720TokenInfo = new JObject();
            cm720TokenInfo["Name"] = "CM720";
            cm720TokenInfo["Value"] = "CM720";
            cm720TokenInfo["ScanType"] = "Network";
            cm720TokenInfo["ProductFamily"] = "P700";
            cm720TokenInfo["DeviceType"] = "CM720";
            cm720TokenInfo["ScanProtocol"] = "TUDP2019";
            cm720TokenInfo["TFBUFactory"] = "P700FBUFactory";
            TDTManager.AddTDT(cm720TokenInfo);

            //注册CM730设备的设备信息
            JToken cm730TokenInfo = new JObject();
            cm730TokenInfo["Name"] = "CM730";
            cm730TokenInfo["Value"] = "CM730";
            cm730TokenInfo["ScanType"] = "Network";
            cm730TokenInfo["ProductFamily"] = "P700";
            cm730TokenInfo["DeviceType"] = "CM730";
            cm730TokenInfo["ScanProtocol"] = "TUDP2019";
            cm730TokenInfo["TFBUFactory"] = "P700FBUFactory";
            TDTManager.AddTDT(cm730TokenInfo);

            //添加P700工装模块文件工厂
            ITFBUFactory tfbuFactory = appSession.GetAppBean("P700TFBUFactory").GetValue<ITFBUFactory>();
            // The tool-module file factory is also a session bean, fetched under the name
            // P700TFBUFactory and added after all device types.
            TFBUFactoryManager.AddFactory(tfbuFactory);
        }

        /// <summary>
        /// 释放
        /// </summary>
        public void Dispose()
        {
            // Each reference is checked and then cleared, so a repeated call, or one made before
            // Startup, does nothing.
            if (App != null)
            {
                // The application is disposed before the factory that generated it.
                App.Dispose();
                App = null;
            }
            if (AppFactory != null)
            {
                AppFactory.Dispose();
                AppFactory = null;
            }
        }
    }
}
