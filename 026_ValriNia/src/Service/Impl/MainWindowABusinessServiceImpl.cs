/*
 * Forwards Startup and Shutdown unchanged to the IMainWindowAService bound under the name
 * MainWindowAService, which MainWindowAServiceImpl declares. This places a service layer between
 * the /Business/MainWindow controller and the window-building code.
 */
using System;
using Newtonsoft.Json.Linq;
using NLog;
using Mimevan.Tools;
using Mimevan.Tools.Config;
using Mimevan.Tools.Config.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.UI;
using Mimevan.Tools.UI.Local;

namespace ValriNia.Service.Impl
{
    [AppServiceAttribute(Name = "MainWindowABusinessService", Type = typeof(IMainWindowABusinessService))]
    public class MainWindowABusinessServiceImpl : IMainWindowABusinessService
    {
        [AppResource("MainWindowAService")]
        public IMainWindowAService MainWindowService = null;

        public void Startup()
        {
            MainWindowService.Startup();
        }

        public void Shutdown()
        {
            MainWindowService.Shutdown();
        }
    }
}
