/*
 * Forwards an OPC change for a system variable's global variable to the global variable management
 * module. The given token, holding DataId and OPC, is sent unchanged as the payload. Success and
 * failure are only logged, and nothing reaches the caller.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.Service.Impl {
    /// <summary>
    /// 传输层系统变量全局变量管理助手实现
    /// </summary>
    [AppService(
        Name = "TransportSystemVariableCALVOMEXHelper",
        Type = typeof(ITransportSystemVariableCALVOMEXHelper)
    )]
    public class TransportSystemVariableCALVOMEXHelperImpl : ITransportSystemVariableCALVOMEXHelper {

        /// <summary>
        /// 日志
        /// </summary>
        static private Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 事件服务器客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;


        /// <summary>
        /// 修改变量OPC
        /// </summary>
        /// <param name="param">DataId和OPC</param>
        public void UpdateOPC(JToken param) {
            log.Debug("修改系统变量的全局变量的OPC...");

            log.Debug("调用全局变量管理模块修改系统变量的全局变量");
            // Because failures stop here, the database change made earlier by the transport A
            // service stays in place even when this request fails.
            ServerClient
                .CreateRequest(
                    "/CALVOMEX/UpdateOPC",
                    param
                )
                .Success(
                    delegate (object _) {
                        log.Debug("全局变量管理模块成功修改系统变量的全局变量");
                    }
                )
                .Error(
                    delegate (Exception ex) {
                        log.Error(ex, "全局变量管理模块未能成功修改系统变量的全局变量");
                    }
                )
                .Request();

            log.Debug("修改完成");
        }

    }
}
