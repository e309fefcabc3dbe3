/*
 * Deletes the global variable tied to a channel variable by sending its data ID string to
 * /CALVOMEX/DeleteVariableByDataId. DataLinkChannelVariableServiceImpl calls it before it removes
 * the channel variable from the database.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.P500.Service.Impl
{
    [AppService(Name = "ChannelVariableCALVOMEXReleaser", Type = typeof(IChannelVariableCALVOMEXReleaser))]
    public class ChannelVariableCALVOMEXReleaserImpl : IChannelVariableCALVOMEXReleaser
    {
        /// <summary>
        /// 日志操作对象
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 删除通道变量的全局变量
        /// </summary>
        /// <param name="param">字符串，全局变量对应的数据ID</param>
        public void DeleteVariable(string param)
        {
            log.Debug("删除通道变量的全局变量...");

            log.Debug("调用全局变量管理模块删除通道变量的全局变量");

            // The data ID is sent as a plain string, not wrapped in JSON. An error is only logged,
            // so the caller's database delete still runs after a failure here.
            ServerClient.CreateRequest("/CALVOMEX/DeleteVariableByDataId", param)
                .Success((slaveObject) =>
                {
                    log.Debug("全局变量管理模块成功删除通道变量的全局变");
                })
                .Error((ex) =>
                {
                    log.Error(ex, "全局变量管理模块未能成功删除通道变量的全局变");
                })
                .Request();
            
            log.Debug("删除完成");
        }
    }
}
