using Mimevan.Tools.App.Local;
using Mimevan.Tools.Config.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System.Threading;

namespace ValriNia.P600
{
    /// <summary>
    /// TPU730故障工厂实现类。
    /// </summary>
    [AppConfig(Name = "TPU730FBUFactory")]
    public class TPU730FBUFactoryImpl : ITFBUFactory
    {
        #region 变量

        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IAppSession AppSession;
        #endregion

        #region 操作

        /// <summary>
        /// 工厂名称。
        /// </summary>
        public string Name
        {
            get { return "TPU730FBUFactory"; }
        }

        /// <summary>
        /// 启动故障加载。
        /// </summary>
        public void Startup(JToken param)
        {
            // The service is taken on the calling thread so that a failed lookup throws to the
            // caller, not inside the worker thread.
            ValriNia.P600.Service.IDataLinkPU730FBUAService fbuService = AppSession.GetAppBean("DataLinkPU730FBUAService").GetValue<ValriNia.P600.Service.IDataLinkPU730FBUAService>();

            // Loading runs on a separate thread so the caller is not blocked; the service is
            // disposed when loading ends, and an exception there is logged rather than ending
            // the process.
            new Thread(delegate ()
            {
                try
                {
                    fbuService.ParamJToken = param;
                    fbuService.Startup();
                }
                catch (System.Exception ex)
                {
                    log.Error(ex, "DataLinkPU730FBUAService startup failed");
                }
                finally
                {
                    fbuService.Dispose();
                }
            }).Start();
        }

        /// <summary>
        /// 销毁资源。
        /// </summary>
        public void Dispose()
        {
            AppSession = null;
        }
        #endregion
    }
}
