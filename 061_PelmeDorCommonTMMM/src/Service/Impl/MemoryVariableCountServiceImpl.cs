/*
 * Gets a memory variable's absolute address by sending its ID to the block-counting route on
 * ServerClient. It returns whatever integer the success callback stored, or the starting value if
 * that callback did not run.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using NLog;
using System;

namespace PelmeDor.Common.TMMM.Service.Impl {
    /// <summary>
    /// 内存变量统计服务实现
    /// </summary>
    [AppService(Name = "MemoryVariableCountService", Type = typeof(IMemoryVariableCountService))]
    public class MemoryVariableCountServiceImpl : IMemoryVariableCountService {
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
        /// 获取内存变量的绝对地址
        /// </summary>
        /// <param name="param">内存变量的ID</param>
        /// <returns>内存变量的绝对地址</returns>
        public int GetAbsoluteAddress(string param) {
            log.Debug("获取内存变量的绝对地址...");
            // Stays 0 if the request fails, so a failed request and a real address of 0 both
            // return 0.
            int address = 0;

            log.Debug("调用内存管理模块获取内存块的绝对地址");
            ServerClient.CreateRequest("/Memory/Block/Count/GetAbsoluteAddress", param)
                .Success((addressObject) => {
                    log.Debug("内存管理模块成功获取内存块的绝对地址");
                    // The unboxing cast needs a boxed int. A boxed long or any other type throws
                    // InvalidCastException.
                    address = (int)addressObject;
                })
                .Error((ex) => {
                    // The exception is not passed to the logger here, so only the message is
                    // recorded.
                    log.Error("内存管理模块未能成功获取内存块的绝对地址");
                })
                .Request();

            log.Debug("获取完成");
            return address;
        }
    }
}
