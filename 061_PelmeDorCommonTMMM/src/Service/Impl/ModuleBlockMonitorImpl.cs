/*
 * Reacts to a memory block being moved by checking its type and forwarding Variable blocks to the
 * variable event route. The block is fetched by ID through ServerClient. If the fetch fails or
 * BlockType is missing, the method stops. Other block types are also dropped. For variables the ID
 * is sent on, and the receiving handler looks the block up again before updating the address.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.TMMM.Service.Impl {
    /// <summary>
    /// 模块内存块监视器实现
    /// </summary>
    [AppService(Name = "ModuleBlockMonitor", Type = typeof(IModuleBlockMonitor))]
    public class ModuleBlockMonitorImpl : IModuleBlockMonitor {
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
        /// 移动内存块
        /// </summary>
        /// <param name="param">被移动了的内存块的ID</param>
        public void Moved(string param) {
            log.Debug("内存块移动事件...");

            // A null or empty ID stops the method before any request is sent.
            if (string.IsNullOrEmpty(param)) {
                log.Error("无法获取被移动的内存块的ID");
                log.Debug("事件完成");
                return;
            }

            log.Debug("调用数据库模块获取被移动的内存块");
            JToken blockJToken = null;
            ServerClient.CreateRequest("/Memory/GetBlockById", param)
                .Success((blockObject) => {
                    log.Debug("数据库模块成功获取被移动的内存块");
                    // The as cast leaves blockJToken null for a non-JToken reply, and that case is
                    // handled the same as a failed fetch.
                    blockJToken = blockObject as JToken;
                })
                .Error((ex) => {
                    log.Error(ex, "数据库模块未能成功获取被移动的内存块");
                })
                .Request();

            if (null == blockJToken) {
                log.Error("无法获取没移动的内存块[{0}]", param);
                log.Debug("事件完成");
                return;
            }

            // Value<string> returns null when BlockType is missing, and the empty check below
            // treats that case as unknown.
            string blockType = blockJToken.Value<string>("BlockType");
            if (string.IsNullOrEmpty(blockType)) {
                log.Debug("无法获取内存块[{0}]的内存块类型", param);
                log.Debug("事件完成");
                return;
            } else if (blockType != MemoryBlockTypeEnum.Variable) {
                log.Debug("内存块[{0}]不是内存变量", param);
                log.Debug("事件完成");
                return;
            }

            log.Debug("调用内存管理模块处理内存变量移动事件");
            // Only the block ID is forwarded. The receiving handler reads the data ID and address
            // itself.
            ServerClient.CreateRequest("/Memory/Variable/Event/StartIndexChanged", param)
                .Success((_) => {
                    log.Debug("内存管理模块成功处理内存变量移动事件");
                })
                .Error((ex) => {
                    // The exception is not logged here; only the message is.
                    log.Error("内存管理模块未能成功处理内存变量移动事件");
                })
                .Request();

            log.Debug("事件完成");
        }
    }
}
