/*
 * Answers the absolute address of a memory group by asking the memory module's block-count route
 * with the group's ID.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using NLog;

namespace PelmeDor.Common.TMMM.Service.Impl
{
    /// <summary>
    /// 内存组统计服务实现
    /// </summary>
    [AppService(Name = "MemoryGroupCountService", Type = typeof(IMemoryGroupCountService))]
    public class MemoryGroupCountServiceImpl : IMemoryGroupCountService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 事件服务器客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 获取内存组的绝对地址
        /// </summary>
        /// <param name="param">内存组的ID</param>
        /// <returns>内存组的绝对地址，失败时为0</returns>
        public int GetAbsoluteAddress(string param)
        {
            log.Debug("获取内存组的绝对地址...");
            int address = 0;
            // The group ID is sent as a block ID, so the block-count route sums start addresses
            // along its parent chain.
            ServerClient.CreateRequest("/Memory/Block/Count/GetAbsoluteAddress", param)
                .Success(addressObject =>
                {
                    log.Debug("内存管理模块成功获取内存块的绝对地址");
                    // address stays 0 if the request fails, so a result of 0 is either a real
                    // address of 0 or a failure.
                    address = (int)addressObject;
                })
                .Error(ex =>
                {
                    log.Error(ex, "内存管理模块未能成功获取内存块的绝对地址");
                })
                .Request();
            log.Debug("获取完成");
            return address;
        }
    }
}
