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
            // disposed on its own foreground thread, with Dispose skipped if Startup throws.
            IDataLinkPU620FBUAService fbuService = this.AppSession.GetAppBean("DataLinkPU620FBUAService").GetValue<IDataLinkPU620FBUAService>();
            System.Threading.Thread thread = new System.Threading.Thread(() =>
            {
                fbuService.ParamJToken = param;
                fbuService.Startup();

                fbuService.Dispose();
            });
            thread.Start();
        }

        public void Dispose()
        {
            AppSession = null;
        }
    }
}
