/*
 * Deletes channels by forwarding one string unchanged to /Channel/DeleteChannelList.
 * DataLinkDefaultChannelServiceImpl calls it with the string it receives.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.P500.Service.Impl
{
    [AppService(Name = "DataLinkDefaultChannelBService", Type = typeof(IDataLinkDefaultChannelBService))]
    public class DataLinkDefaultChannelBServiceImpl : IDataLinkDefaultChannelBService
    {
        /// <summary>
        /// 日志操作对象
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 删除通道列表
        /// </summary>
        /// <param name="param">字符串，删除的通道ID列表，以逗号分隔</param>
        public void DeleteChannelList(string param)
        {
            log.Debug("删除通道列表...");

            log.Debug("调用数据库模块删除通道列表");

            // Nothing is parsed or checked here; the endpoint interprets the string. A failure is
            // only logged, so the method returns normally either way.
            ServerClient.CreateRequest("/Channel/DeleteChannelList", param)
                .Success((slaveObject) => {

                    log.Debug("数据库模块成功删除通道列表");
                })
                .Error((ex) => {

                    log.Error(ex, "数据库模块未能成功删除通道列表");
                })
                .Request();
            
            log.Debug("删除完成");
        }
    }
}
