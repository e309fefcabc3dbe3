/*
 * Reads memory variables as memory-block data by sending requests through ServerClient to the view
 * routes. A list is fetched by parent ID and a single variable by data ID. Each method stores the
 * reply from its success callback and returns it after Request(). A list that is empty, missing or
 * not a JArray is returned as null.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.TMMM.Service.Impl {
    /// <summary>
    /// 内存变量服务实现
    /// </summary>
    [AppService(Name = "MemoryVariableService", Type = typeof(IMemoryVariableService))]
    public class MemoryVariableServiceImpl : IMemoryVariableService {
        /// <summary>
        /// 日志记录器
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 事件服务器客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient = null;

        /// <summary>
        /// 获取内存变量列表
        /// </summary>
        /// <param name="param">父内存组的ID</param>
        /// <returns>内存变量列表</returns>
        public JArray GetVariableList(string param) {
            log.Debug("获取内存变量列表...");
            JArray variableJArray = null;

            log.Debug("调用数据库模块获取内存块列表");
            // The parent ID goes to the view's block list route, so the list holds memory blocks
            // of the view, not separately typed variables.
            ServerClient.CreateRequest("/View/Memory/GetBlockListByParentId", param)
                .Success((variableListObject) => {
                    log.Debug("数据库模块成功获取内存块列表");
                    // A reply that is not a JArray becomes null, and the method then returns null.
                    variableJArray = variableListObject as JArray;
                })
                .Error((ex) => {
                    log.Error(ex, "数据库模块未能成功获取内存块列表");
                })
                .Request();

            log.Debug("获取完成");
            // An empty array is turned into null, the same as a failed request.
            if (null != variableJArray && variableJArray.Count > 0) {
                return variableJArray;
            } else {
                return null;
            }
        }

        /// <summary>
        /// 根据数据ID获取内存变量
        /// </summary>
        /// <param name="param">内存变量的数据ID</param>
        /// <returns>内存变量</returns>
        public JToken GetVariableByDataId(string param) {
            log.Debug("获取内存变量...");
            JToken variableJToken = null;

            log.Debug("调用数据库模块获取内存块");
            ServerClient.CreateRequest("/View/Memory/GetBlockByDataId", param)
                .Success((variableObject) => {
                    log.Debug("数据库模块成功获取内存块");
                    // Any reply that is not a JToken gives null. A failed request gives null as
                    // well.
                    variableJToken = variableObject as JToken;
                })
                .Error((ex) => {
                    log.Error(ex, "数据库模块未能成功获取内存块");
                })
                .Request();

            log.Debug("获取完成");
            return variableJToken;
        }
    }
}
