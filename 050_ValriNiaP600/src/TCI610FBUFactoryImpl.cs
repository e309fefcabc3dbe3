/*
 * Starts the CI610 data-link service. Startup resolves the service from the application session on
 * the calling thread. It then passes the JSON parameters to the service and runs the service's
 * Startup on a new thread, so the caller returns at once. Any exception is logged.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Config.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using ValriNia.P600.Service;

namespace ValriNia.P600
{
    /// <summary>
    /// FBU工厂定制类
    /// </summary>
    [AppConfig(Name = "TCI610FBUFactory")]
    public class TCI610FBUFactoryImpl : ITFBUFactory
    {

        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IAppSession AppSession;

        public string Name { get { return "TCI610FBUFactory"; } }

        public void Startup(JToken param)
        {
            IDataLinkCI610FBUAService fbuService = this.AppSession.GetAppBean("DataLinkCI610FBUAService").GetValue<IDataLinkCI610FBUAService>();
            // A plain Thread is foreground by default, so a service whose Startup keeps running
            // can keep the process alive.
            System.Threading.Thread thread = new System.Threading.Thread(() =>
            {
                try
                {
                    fbuService.ParamJToken = param;
                    fbuService.Startup();
                }
                catch (System.Exception ex)
                {
                    log.Error(ex, "TCI610FBUFactory service startup failed");
                }
                finally
                {
                    // Disposed once Startup returns or throws; an exception is logged on that thread.
                    fbuService.Dispose();
                }
            });
            thread.Start();
        }

        public void Dispose()
        {
            AppSession = null;
        }
    }
}
