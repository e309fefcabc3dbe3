/*
 * Deletes the system variables under a parent. It asks the database module for the variables with
 * the given ParentId, then hands each returned entry to the E service, which removes its
 * references, global variable and database record. A missing or empty list ends the call without
 * any deletion.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using NLog;
using System;
using System.Linq;

namespace PelmeDor.Common.Service.Impl {
    /// <summary>
    /// 数据链接层系统变量F服务实现
    /// </summary>
    [AppService(
        Name = "DataLinkSystemVariableFService",
        Type = typeof(IDataLinkSystemVariableFService)
    )]
    public class DataLinkSystemVariableFServiceImpl : IDataLinkSystemVariableFService {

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
        /// 数据链接层系统变量E服务
        /// </summary>
        [AppResource("DataLinkSystemVariableEService")]
        public IDataLinkSystemVariableEService VariableService;


        /// <summary>
        /// 删除变量列表
        /// </summary>
        /// <param name="param">变量组ParentId</param>
        public void DeleteVariableList(string param) {
            log.Debug("删除系统变量列表...");

            // Runs once, and break leaves early when there is nothing to delete.
            do {
                log.Debug("调用数据库模块获取需要删除的系统变量列表");
                Newtonsoft.Json.Linq.JArray variableJArray = null;
                ServerClient
                    .CreateRequest(
                        "/System/GetVariableList",
                        param
                    )
                    .Success(
                        delegate (object variableListObject) {
                            log.Debug("数据库模块成功获取需要删除的系统变量列表");
                            // A result that is not a JArray stays null and is handled like a
                            // failed request.
                            variableJArray = variableListObject as Newtonsoft.Json.Linq.JArray;
                        }
                    )
                    .Error(
                        delegate (Exception ex) {
                            log.Error(ex, "数据库模块未能成功获取需要删除的系统变量列表");
                        }
                    )
                    .Request();
                // Request errors are only logged, so they arrive here as a null array and end the
                // call.
                if (variableJArray == null) {
                    break;
                }
                if (variableJArray.Count < 1) {
                    break;
                }


                foreach (Newtonsoft.Json.Linq.JToken variableJToken in variableJArray) {
                    // Each entry must carry the variable's "Id", since that is the field the E and
                    // D services read.
                    VariableService.DeleteVariable(variableJToken);
                }
            } while (false);

            log.Debug("删除完成");
        }
    }
}
