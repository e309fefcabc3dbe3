/*
 * Updates the OPC setting of a channel's global variable by forwarding the caller's JSON unchanged
 * to /CALVOMEX/UpdateOPC. TransportDefaultChannelServiceImpl sends DataId and OPC here after its
 * database update succeeds.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.P500.Service.Impl
{
    [AppService(Name = "TransportChannelCALVOMEXHelper", Type = typeof(ITransportChannelCALVOMEXHelper))]
    public class TransportChannelCALVOMEXHelperImpl : ITransportChannelCALVOMEXHelper
    {
        /// <summary>
        /// 日志操作对象
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;
        
        /// <summary>
        /// 修改通道的全局变量的OPC
        /// </summary>
        /// <param name="param">json对象，修改通道的全局变量的OPC所需的参数，参见response.json</param>
        public void UpdateOPC(JToken param)
        {
            log.Debug("修改通道的全局变量的OPC...");

            log.Debug("调用全局变量管理模块修改通道的全局变量");

            // Unlike the channel update before it, a failure here is only logged, not thrown, so
            // the caller carries on.
            ServerClient.CreateRequest("/CALVOMEX/UpdateOPC", param)
                .Success((slaveObject) =>
                {
                    log.Debug("全局变量管理模块成功修改通道的全局变量");
                })
                .Error((ex) =>
                {
                    log.Error(ex, "全局变量管理模块未能成功修改通道的全局变量");
                })
                .Request();
            
            log.Debug("修改完成");
        }
    }
}
