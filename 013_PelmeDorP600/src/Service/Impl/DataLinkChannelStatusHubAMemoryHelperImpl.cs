/*
 * Asks the memory manager over the event bus to append a channel status memory group and returns
 * the block id from its reply. The request is a copy of the caller's token, with size, minimum
 * size, category and description set here.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using NLog;
using Newtonsoft.Json.Linq;
using PelmeDor.P600.Service;

namespace PelmeDor.P600.Service.Impl
{
    /// <summary>
    /// 数据链路层通道状态集合A内存助手
    /// </summary>
    [AppService(Name = "DataLinkChannelStatusHubAMemoryHelper", Type = typeof(IDataLinkChannelStatusHubAMemoryHelper))]
    public class DataLinkChannelStatusHubAMemoryHelperImpl : IDataLinkChannelStatusHubAMemoryHelper
    {
        /// <summary>
        /// 事件服务端客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 添加通道状态内存分组
        /// 参数：
        /// 1. DataId 通道状态集合Id；
        /// 2. Name 名称；
        /// 3. Offset 偏移；
        /// 4. Description 描述。
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public string AddGroup(JToken param)
        {
            log.Debug("添加通道状态内存分组...");

            string mBlockId = null;

            // 调用内存管理模块添加分组
            log.Debug("调用内存管理模块添加通道状态内存分组");
            JToken paramM = param.DeepClone();
            // Size and MinSize are both 8. Category "ChannelStatus" and the fixed Description
            // replace whatever the caller passed under those keys, while the clone keeps the
            // caller's token unchanged.
            paramM["Size"] = 8;
            paramM["MinSize"] = 8;
            paramM["Category"] = "ChannelStatus";
            paramM["Description"] = "Channel Fault Flag Variable Group";
            ServerClient.CreateRequest("/TMMM/AppendGroup", paramM)
                .Success(mBlockIdObject =>
                {
                    log.Debug("内存管理模块成功添加通道状态内存分组");
                    // A reply that is not a string becomes null through the as cast.
                    mBlockId = mBlockIdObject as string;
                })
                .Error(ex =>
                {
                    log.Error(ex, "内存管理模块未能成功添加通道状态内存分组");
                })
                .Request();
            // mBlockId is filled only if the Success callback ran with a string reply before
            // Request() returned. Otherwise null or empty is returned after this error log.
            if (string.IsNullOrEmpty(mBlockId))
            {
                log.Error("无法添加通道状态内存分组");
            }

            log.Debug("添加完成");
            return mBlockId;
        }
    }
}
