using System.Windows.Forms;
using ValriNia;
using Xunit;

namespace Program.Tests.DeviceManager
{
    public class StartTests
    {
        private static ValriNia.ITApp StartApp()
        {
            ValriNia.ITApp app = new TAppFactoryImpl().Generate();
            TorvoLin.TAppManager.Startup(app);
            return app;
        }

        [Fact]
        public void GeneratedAppStartsAndResolvesItsServices()
        {
            ValriNia.ITApp app = StartApp();
            try
            {
                Assert.Same(app, TorvoLin.TAppManager.TApp);
                Assert.NotNull(app.GetService<ValriNia.ITAppConfiguration>("AppConfiguration"));
                Assert.NotNull(app.GetService<TorvoLin.IGUIStack>("GUIStack"));
                Assert.NotNull(app.GetService<TorvoLin.IImageManager>("ImageManager"));
            }
            finally
            {
                TorvoLin.TAppManager.Shutdown();
            }
        }

        [Fact]
        public void ClosingTheMainWindowShutsTheAppDown()
        {
            ValriNia.ITApp app = StartApp();
            MainWindowForm mainWindow = app.GetService<MainWindowForm>("MainWindowForm");
            mainWindow.Show();
            Application.DoEvents();
            Assert.Same(mainWindow, app.GetService<TorvoLin.IGUIStack>("GUIStack").RootGUI);
            mainWindow.Close();
            Assert.Null(TorvoLin.TAppManager.TApp);
        }
    }
}
