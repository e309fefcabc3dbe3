/*
 * Builds application instances. The first Generate call scans for an application factory and
 * caches it in a static field; every call then makes a new application and returns the bean named
 * "TApp" from its session. The TApp property is separate storage that Generate neither reads nor
 * sets.
 */
using Mimevan.Tools;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Server;

namespace ValriNia
{
    /// <summary>
    /// 应用程序管理器
    /// </summary>
    public static class TAppManager
    {
        private static IApplicationFactory __AppFactory;
        private static ITApp __TApp;
        public static ITApp TApp
        {
            get
            {
                return __TApp;
            }
            set
            {
                __TApp = value;
            }
        }

        /// <summary>
        /// 生成应用程序
        /// </summary>
        /// <returns></returns>
        public static ITApp Generate()
        {
            if (__AppFactory == null)
            {
                ITAppScanner scanner = new TAppScannerImpl();
                __AppFactory = scanner.Scan();
            }
            IApplication app = __AppFactory.GenerateApplication();
            IAppSession AppSession = app.AppSession;
            return AppSession.GetAppBean("TApp").GetValue<ITApp>();
        }
    }
}
