/*
 * Pushes a moved memory variable's new address to the global-variable module through three
 * requests on ServerClient. It first checks that a global variable exists for the data ID. Next it
 * turns the absolute address into an offset pair. It then sends the data ID with AddrOffset and
 * BitOffset to the update route. The first two steps each end the method early when their callback
 * leaves the result null, so the update is sent only after both succeed.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.TMMM.Service.Impl {
    /// <summary>
    /// 内存变量监视器实现
    /// </summary>
    [AppService(Name = "MemoryVariableMonitor", Type = typeof(IMemoryVariableMonitor))]
    public class MemoryVariableMonitorImpl : IMemoryVariableMonitor {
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
        /// 移动内存变量的地址
        /// </summary>
        /// <param name="dataId">内存变量的数据ID</param>
        /// <param name="address">内存变量的绝对地址</param>
        public void Moved(string dataId, int address) {
            log.Debug("内存变量移动事件...");

            log.Debug("调用全局变量管理模块获取全局变量");
            JToken varibleJToken = null;
            ServerClient.CreateRequest("/CALVOMEX/GetVariableByDataId", dataId)
                .Success((variableObject) => {
                    log.Debug("全局变量管理模块成功获取全局变量");
                    // The fetched variable is not read later. It serves only to confirm that the
                    // data ID exists before the address is changed.
                    varibleJToken = variableObject as JToken;
                })
                .Error((ex) => {
                    log.Error(ex, "全局变量管理模块未能成功成功获取全局变量");
                })
                .Request();

            // This return skips the final debug log, unlike the normal path.
            if (varibleJToken == null) {
                return;
            }

            log.Debug("调用全局变量管理模块生成变量地址");
            JToken addressJToken = null;
            // The absolute address is sent as a plain int, and the reply must be a JToken for the
            // offsets to be read.
            ServerClient.CreateRequest("/CALVOMEX/GenerateAddress", address)
                .Success((addressObject) => {
                    log.Debug("全局变量管理模块成功生成变量地址");
                    addressJToken = addressObject as JToken;
                })
                .Error((ex) => {
                    log.Error(ex, "全局变量管理模块未能成功成功生成变量地址");
                })
                .Request();

            if (addressJToken == null) {
                return;
            }
            // A missing AddrOffset or BitOffset key reads as 0 rather than throwing.
            UInt64 addrOffset = addressJToken.Value<UInt64>("AddrOffset");
            UInt64 bitOffset = addressJToken.Value<UInt64>("BitOffset");

            log.Debug("调用全局变量管理模块修改全局变量的地址");
            // Only these three fields are sent, so the update route identifies the variable by
            // DataId alone.
            JToken updateJToken = new JObject();
            updateJToken["DataId"] = dataId;
            updateJToken["AddrOffset"] = addrOffset;
            updateJToken["BitOffset"] = bitOffset;
            ServerClient.CreateRequest("/CALVOMEX/UpdateAddress", updateJToken)
                .Success((_) => {
                    log.Debug("全局变量管理模块成功修改全局变量的地址");
                })
                .Error((ex) => {
                    log.Error(ex, "全局变量管理模块未能成功修改全局变量的地址");
                })
                .Request();

            log.Debug("事件完成");
        }
    }
}
