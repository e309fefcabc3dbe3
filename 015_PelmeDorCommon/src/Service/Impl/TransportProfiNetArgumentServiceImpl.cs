/*
 * Writes edited PROFINET argument values back to the database module, one request per argument
 * token. UpdateArgumentList walks the array in order and passes each token unchanged to
 * UpdateArgument, which posts it to the update route. Unlike the other services here, the error
 * callback rethrows as InvalidOperationException instead of only logging.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "TransportProfiNetArgumentService", Type = typeof(ITransportProfiNetArgumentService))]
    public class TransportProfiNetArgumentServiceImpl : ITransportProfiNetArgumentService
    {
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        [AppResource]
        public Mimevan.Tools.CSS.Local.IEventServerClient ServerClient;

        //修改PROFINET参数列表
        public void UpdateArgumentList(JArray param)
        {
            log.Debug("修改PROFINET参数列表...");

            //遍历PROFINET参数列表
            if (param == null)
            {
                // A null or empty array sends no requests.
                goto done;
            }
            else if (param.Count < 1)
            {
                goto done;
            };
            // Each parameter is sent separately; a failed one ends the update with its error, so
            // the ones before it stay updated.
            foreach (JToken argJToken in param)
            {
                //修改PROFINET参数
                UpdateArgument(argJToken);
            };

        //完成
        done:
            log.Debug("修改完成");
        }

        //修改PROFINET参数
        public void UpdateArgument(JToken param)
        {
            log.Debug("修改PROFINET参数...");

            //调用数据库模块修改PROFINET参数
            log.Debug("调用数据库模块修改PROFINET参数");
            // The whole token is sent as it is, so it must already carry the key and value fields
            // that the update route reads.
            ServerClient.CreateRequest("/ProfiNet/Argument/UpdateValue", param)
                .Success((object _) =>
                {
                    log.Debug("数据库模块成功修改PROFINET参数");
                })
                .Error((System.Exception ex) =>
                {
                    log.Error(ex, "数据库模块未能成功修改PROFINET参数");
                    // The database error is kept as the inner exception.
                    throw new System.InvalidOperationException("数据库模块未能成功修改PROFINET参数", ex);
                })
                .Request();

        //完成
        done:
            log.Debug("修改完成");
        }
    }
}
