/*
 * Asks the database module, over the event bus client, to delete the PROFINET data-length presets
 * that belong to a given parent id. The outcome is only logged, so callers get no signal of
 * success or failure.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using NLog;
using System;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "DataLinkProfiNetDataLengthPresetBService", Type = typeof(IDataLinkProfiNetDataLengthPresetBService))]
    public class DataLinkProfiNetDataLengthPresetBServiceImpl : IDataLinkProfiNetDataLengthPresetBService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();


        [AppResource]
        public IEventServerClient ServerClient;


        public void DeletePresetByParentId(String param)
        {
            log.Debug("删除PROFINET数据长度预设...");


            log.Debug("调用数据库模块删除PROFINET数据长度预设");
            // The parent id string is sent as the whole request body, and any Success payload is
            // ignored.
            ServerClient.CreateRequest("/ProfiNet/Data/Length/DeletePresetByParentId", param)
                .Success(delegate (Object _)
                {
                    log.Debug("数据库模块成功删除PROFINET数据长度预设");
                })
                .Error(delegate (Exception ex)
                {
                    log.Error(ex, "数据库模块未能成功删除PROFINET数据长度预设");
                })
                .Request();


            log.Debug("删除完成");
        }
    }
}
