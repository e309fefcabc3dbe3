/*
 * Deletes the PROFINET argument list that belongs to one parent by passing the caller's string
 * unchanged to the database module's delete route through the injected event server client.
 * Success and failure are only logged, and the method returns nothing, so callers cannot tell
 * whether the delete took place.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "DataLinkProfiNetArgumentBService", Type = typeof(IDataLinkProfiNetArgumentBService))]
    public class DataLinkProfiNetArgumentBServiceImpl : IDataLinkProfiNetArgumentBService
    {
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        [AppResource]
        public Mimevan.Tools.CSS.Local.IEventServerClient ServerClient;

        //删除PROFINET参数列表
        public void DeleteArgumentList(string param)
        {
            log.Debug("删除PROFNET参数列表...");

            //调用数据库模块删除PROFINET参数列表
            log.Debug("调用数据库模块删除PROFINET参数列表");
            // param is the parent key; DataLinkProfiNetArgumentGroupBServiceImpl passes a group's
            // Id here before it deletes the group itself.
            ServerClient.CreateRequest("/ProfiNet/DeleteArgumentList", param)
                .Success((object _) =>
                {
                    log.Debug("数据库模块成功删除PROFINET参数列表");
                })
                .Error((System.Exception ex) =>
                {
                    log.Error(ex, "数据库模块未能成功删除PROFINET参数列表");
                })
                .Request();

        //完成
        done:
            log.Debug("删除完成");
        }
    }
}
