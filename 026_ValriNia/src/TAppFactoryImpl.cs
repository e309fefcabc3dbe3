/*
 * Produces an ITApp by scanning the library and module assemblies once into a cached application
 * factory, then generating a fresh application on each call. It fetches the TApp bean from that
 * application's session and gives the app a reference back to this factory.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Server;
using TorvoLin;

namespace ValriNia
{
    /// <summary>
    /// TApp 工厂实现
    /// </summary>
    public class TAppFactoryImpl : ITAppFactory
    {
        private IApplicationFactory __AppFactory;

        public ITApp Generate()
        {
            if (__AppFactory == null)
            {
                __AppFactory = new TAppScannerImpl().Scan();
            }

            IApplication application = __AppFactory.GenerateApplication();

            IAppSession appSession = application.AppSession;
            ITApp tApp = appSession.GetAppBean("TApp").GetValue<ITApp>();

            // Lets TAppImpl.Shutdown dispose this factory once the app is closed.
            tApp.AppFactory = this;

            return tApp;
        }

        public void Dispose()
        {
            if (__AppFactory != null)
            {
                __AppFactory.Dispose();
                __AppFactory = null;
            }
        }
    }
}
