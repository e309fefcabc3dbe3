/*
 * Builds ITApp instances: the first Generate scans for an application factory and keeps it, and
 * every call creates a new application from it and returns that application's "TApp" bean.
 */
namespace PelmeDor
{
    using Mimevan.Tools.Server;
    using Mimevan.Tools.App.Local;

    /// <summary>
    /// CFM配置应用工厂类
    /// </summary>
    public class TAppFactoryImpl : ITAppFactory
    {
        private IApplicationFactory __AppFactory;

        public ITApp Generate()
        {
            // The scan runs once, and later calls reuse the factory until Dispose sets it back to
            // null; after that the next Generate scans again.
            if (this.__AppFactory == null)
            {
                TAppScannerImpl appScaner = new TAppScannerImpl();
                this.__AppFactory = appScaner.Scan();
            }

            IApplication applicaion = this.__AppFactory.GenerateApplication();
            IAppSession session = applicaion.AppSession;

            ITApp appImpl = session.GetAppBean("TApp").GetValue<ITApp>();
            // This back-reference lets the app dispose this factory in its Shutdown.
            appImpl.AppFactory = this;
            return appImpl;
        }

        public void Dispose()
        {
            if (this.__AppFactory != null)
            {
                this.__AppFactory.Dispose();
                this.__AppFactory = null;
            }
        }
    }
}
