/*
 * Turns variable changes into memory-block requests sent through ServerClient. Append and insert
 * copy the caller's JSON, mark the copy's BlockType as Variable, and send it to the block Append
 * or Insert route. Delete sends only the ID. Each method logs the outcome in its callbacks. It
 * reads any result only after Request() returns, so the value is set only if the success callback
 * ran before that point.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.TMMM.Service.Impl {
    /// <summary>
    /// 内存变量操作服务实现
    /// </summary>
    [AppService(Name = "MemoryVariableActionService", Type = typeof(IMemoryVariableActionService))]
    public class MemoryVariableActionServiceImpl : IMemoryVariableActionService {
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
        /// 追加内存变量
        /// </summary>
        /// <param name="param">存储区域的ID和内存变量的相关信息</param>
        /// <returns>内存变量的ID</returns>
        public string AppendVariable(JToken param) {
            log.Debug("追加内存变量...");
            string variableId = null;

            log.Debug("调用内存管理模块追加内存块");
            // Cloning keeps the caller's JToken unchanged when BlockType is set below.
            JToken blockJToken = param.DeepClone();
            // Overwrites any BlockType the caller supplied, so only Variable blocks are created
            // through this path.
            blockJToken["BlockType"] = MemoryBlockTypeEnum.Variable;
            ServerClient.CreateRequest("/Memory/Block/Action/Append", blockJToken)
                .Success((variableIdObject) => {
                    log.Debug("内存管理模块成功追加内存块");
                    // A reply that is not a string becomes null through the as cast.
                    variableId = variableIdObject as string;
                })
                .Error((ex) => {
                    log.Error(ex, "内存管理模块未能成功追加内存块");
                })
                .Request();

            log.Debug("追加完成");
            // Null when the request failed or the reply was not a string, since variableId is set
            // only in the success callback.
            return variableId;
        }

        /// <summary>
        /// 插入内存变量
        /// </summary>
        /// <param name="param">存储区域的ID和内存变量的相关信息</param>
        /// <returns>内存变量的ID</returns>
        public string InsertVariable(JToken param) {
            log.Debug("插入内存变量...");
            string variableId = null;

            log.Debug("调用内存管理模块插入内存块");
            JToken blockJToken = param.DeepClone();
            // Same tagging as in AppendVariable, on a copy of param.
            blockJToken["BlockType"] = MemoryBlockTypeEnum.Variable;
            ServerClient.CreateRequest("/Memory/Block/Action/Insert", blockJToken)
                .Success((variableIdObject) => {
                    log.Debug("内存管理模块成功插入内存块");
                    variableId = variableIdObject as string;
                })
                .Error((ex) => {
                    log.Error(ex, "内存管理模块未能成功插入内存块");
                })
                .Request();

            log.Debug("插入完成");
            return variableId;
        }

        /// <summary>
        /// 删除内存变量
        /// </summary>
        /// <param name="param">内存变量的ID</param>
        public void DeleteVariable(string param) {
            log.Debug("删除内存变量...");

            log.Debug("调用内存管理模块删除内存块");
            // Neither success nor failure reaches the caller; the outcome only appears in the log.
            ServerClient.CreateRequest("/Memory/Block/Action/Delete", param)
                .Success((_) => {
                    log.Debug("内存管理模块成功删除内存块");
                })
                .Error((ex) => {
                    log.Error(ex, "内存管理模块未能成功删除内存块");
                })
                .Request();

            log.Debug("删除完成");
        }
    }
}
