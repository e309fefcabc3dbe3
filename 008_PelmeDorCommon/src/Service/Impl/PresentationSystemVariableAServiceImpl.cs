/*
 * Looks up a system variable by ParentId and Name through the database module and returns the
 * result as a JToken. Null is returned when the request fails, whose error is only logged, and
 * also when the result is not a JToken. Callers therefore cannot tell a missing variable from a
 * failed lookup.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.Service.Impl {
    /// <summary>
    /// 表示层系统变量A服务实现
    /// </summary>
    [AppService(
        Name = "PresentationSystemVariableAService",
        Type = typeof(IPresentationSystemVariableAService)
    )]
    public class PresentationSystemVariableAServiceImpl : IPresentationSystemVariableAService {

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
        /// 根据变量Name获取变量
        /// </summary>
        /// <param name="param">变量ParentId和Name</param>
        /// <returns>变量JToken</returns>
        public JToken GetVariableByName(JToken param) {
            log.Debug("获取系统变量...");


            // Stays null unless the Success callback has run by the time Request() returns.
            JToken variableJToken = null;

            log.Debug("调用数据库模块获取系统变量");
            // The caller's token is sent unchanged as the payload, so it has to carry the ParentId
            // and Name fields already.
            ServerClient
                .CreateRequest(
                    "/System/GetVariableByName",
                    param
                )
                .Success(
                    delegate(object variableObject) {
                        log.Debug("数据库模块成功获取系统变量");
                        variableJToken = variableObject as JToken;
                    }
                )
                .Error(
                    delegate(Exception ex) {
                        log.Error(ex, "数据库模块未能成功获取系统变量");
                    }
                )
                .Request();

            log.Debug("获取完成");
            return variableJToken;
        }

    }
}
