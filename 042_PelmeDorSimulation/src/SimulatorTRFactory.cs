/*
 * Creates simulator transaction instances. The constructor scans the module once to obtain an
 * application factory. Each Generate call then builds a new application from it, reads shared
 * services such as the language helper, the GUI stack, the GUI task, the logger GUI, the
 * transaction factory manager and the user role from TApp, copies them into that application's
 * SimulatorConfiguration bean, and returns the SimulatorTR bean from the same session. Dispose
 * releases the application factory.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Server;
using Newtonsoft.Json.Linq;
using System;

namespace PelmeDor.Simulation
{
    /// <summary>
    /// 模拟器的事务工厂实现类。
    /// </summary>
    public class SimulatorTRFactory : ITRFactory, IDisposable
    {
        /// <summary>
        /// 模拟器的程序生成工厂。
        /// </summary>
        IApplicationFactory ApplicationFactory;
        #region ITRFactory接口实现
        /// <summary>
        /// 生成一个事务实例。
        /// </summary>
        /// <param name="param">用于生成的参数。</param>
        /// <returns>生成的事务实例。</returns>
        public ITRInstance Generate(JToken param)
        {
            //生成程序实例。
            IApplication app = ApplicationFactory.GenerateApplication();
            //加载程序会话。
            IAppSession session = app.AppSession;
            //获取语言助手。
            TorvoLin.ILanguageHelper languageHelper = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper");
            //获取GUI堆栈。
            TorvoLin.IGUIStack gUIStack = TorvoLin.TAppManager.TApp.GetService<TorvoLin.IGUIStack>("GUIStack");
            //获取GUI任务。
            TorvoLin.IGUITask gUITask = TorvoLin.TAppManager.TApp.GetService<TorvoLin.IGUITask>("GUITask");
            //获取GUI包装器。
            TorvoLin.ILoggerGUIProxy loggerGUI = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILoggerGUIProxy>("LoggerGUI");
            //获取事务工厂管理器。
            ITRFactoryManager tRFactoryManager = TorvoLin.TAppManager.TApp.GetService<ITRFactoryManager>("TRFactoryManager");
            //获取用户角色。
            int userRole = TorvoLin.TAppManager.TApp.GetService<int>("UserRole");
            //获取模拟器配置。
            ISimulatorConfiguration simulatorConfiguration = session.GetAppBean("SimulatorConfiguration").GetValue<ISimulatorConfiguration>();
            //设置配置参数。
            simulatorConfiguration.Config = param.DeepClone();
            // Config was set just above to a deep clone of param, so the caller can change or
            // reuse param afterwards without affecting this instance.
            simulatorConfiguration.UserRole = userRole;
            simulatorConfiguration.LanguageHelper = languageHelper;
            simulatorConfiguration.GUIStack = gUIStack;
            simulatorConfiguration.GUITask = gUITask;
            simulatorConfiguration.LoggerGUI = loggerGUI;
            simulatorConfiguration.TRFactoryManager = tRFactoryManager;
            // The configuration bean is filled before SimulatorTR is requested, and both come from
            // the same session. Each call therefore returns an instance tied to its own freshly
            // generated application.
            SimulatorTR simulatorTR = session.GetAppBean("SimulatorTR").GetValue<SimulatorTR>();
            return simulatorTR;
        }
        #endregion
        #region IDisposable接口实现
        /// <summary>
        /// 回收实例的资源。
        /// </summary>
        public void Dispose()
        {
            // After Dispose the factory reference is null, so Generate must not be called again.
            if(ApplicationFactory != null)
            {
                ApplicationFactory.Dispose();
                ApplicationFactory = null;
            }
        }
        #endregion
        #region 构造方法
        /// <summary>
        /// 使用程序生成工厂生成一个事务工厂实例。
        /// </summary>
        public SimulatorTRFactory()
        {
            //底层的程序生成工厂使用底层的模块SimulatorModule中的扫描器是该模块中定义的所有程序。
            ApplicationFactory = new AppScannerImpl().Scan();
        }
        #endregion
    }
}
