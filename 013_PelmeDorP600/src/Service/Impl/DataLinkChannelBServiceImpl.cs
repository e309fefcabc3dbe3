/*
 * Deletes a list of channels by passing the given string unchanged to the database module's
 * DeleteChannelList request; the outcome is only logged, so callers get no signal of success or
 * failure.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using NLog;
using System;
using System.Windows;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P600.Service.Impl
{
    [AppService(Name = "DataLinkChannelBService", Type = typeof(IDataLinkChannelBService))]
    public class DataLinkChannelBServiceImpl : IDataLinkChannelBService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        public void DeleteChannelList(string param)
        {
            log.Debug($"删除通道列表...");

            log.Debug($"调用数据库模块删除通道列表");
            void handleSuccess(object data)
            {
                log.Debug($"数据库模块成功删除通道列表");
            }
            void handleError(Exception ex)
            {
                log.Error(ex, $"数据库模块未能成功删除通道列表");
            }
            // param is not parsed or checked here; its format is whatever the DeleteChannelList
            // endpoint accepts.
            ServerClient.
                CreateRequest("/Channel/DeleteChannelList", param).
                Success(handleSuccess).
                Error(handleError).
                Request();

            log.Debug($"删除完成");
        }
    }
}
