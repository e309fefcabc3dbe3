using TorvoLin;
using ValriNia;
using Xunit;

namespace Program.Tests.DeviceManager
{
    public class StartTests
    {
        [Fact]
        public void GeneratedAppStartsAndResolvesItsServices()
        {
            ITAppFactory factory = new TAppFactoryImpl();
            ValriNia.ITApp app = factory.Generate();
            try
            {
                TorvoLin.TAppManager.Startup(app);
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
    }
}
