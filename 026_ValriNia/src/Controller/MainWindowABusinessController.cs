/*
 * Exposes the /Business/MainWindow Startup and Shutdown URIs and forwards each call unchanged to
 * MainWindowService. That field starts null, so a call made before it is set throws.
 */
using Newtonsoft.Json.Linq;
using Mimevan.Tools;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using ValriNia.Service;

namespace ValriNia.Controller
{
    [AppController("/Business/MainWindow")]
    public class MainWindowABusinessController
    {
        [AppResource("MainWindowABusinessService")]
        public IMainWindowABusinessService MainWindowService = null;

        [AppUri("Startup")]
        public void Startup()
        {
            MainWindowService.Startup();
        }

        [AppUri("Shutdown")]
        public void Shutdown()
        {
            MainWindowService.Shutdown();
        }
    }
}
