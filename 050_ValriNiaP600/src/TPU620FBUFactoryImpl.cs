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
    [AppConfig(Name = "TPU620FBUFactory")]
    public class TPU620FBUFactoryImpl : ITFBUFactory
    {

        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IAppSession AppSession;

        public string Name { get { return "TPU620FBUFactory"; } }

        public void Startup(JToken param)
        {
            // Same pattern as the CI610 factory: the service is resolved now, started and then
            // disposed on its own foreground thread, with Dispose still called if Startup throws.
            IDataLinkPU620FBUAService fbuService = this.AppSession.GetAppBean("DataLinkPU620FBUAService").GetValue<IDataLinkPU620FBUAService>();
            System.Threading.Thread thread = new System.Threading.Thread(() =>
            {
                try
                {
                    fbuService.ParamJToken = param;
                    fbuService.Startup();
                }
                catch (System.Exception ex)
                {
                    log.Error(ex, "DataLinkPU620FBUAService startup failed");
                }
                finally
                {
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
