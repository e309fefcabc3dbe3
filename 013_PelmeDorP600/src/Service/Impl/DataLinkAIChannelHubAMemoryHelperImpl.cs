/*
 * Asks the memory manager over the event bus to append a channel memory group and returns the
 * block id from its reply. AddGroup copies the caller's parameters and forces the size, minimum
 * size, category and description. It then sends the request and reads the id in the success
 * callback.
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
    /// 数据链路层模拟输入通道集合A内存助手
    /// </summary>
    [AppService(Name = "DataLinkAIChannelHubAMemoryHelper", Type = typeof(IDataLinkAIChannelHubAMemoryHelper))]
    public class DataLinkAIChannelHubAMemoryHelperImpl : IDataLinkAIChannelHubAMemoryHelper
    {
        /// <summary>
        /// 事件服务端客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 添加通道内存分组
        /// 参数：
        /// 1. DataId 通道集合Id；
        /// 2. Name 名称；
        /// 3. Offset 偏移；
        /// 4. Description 描述。
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public string AddGroup(JToken param)
        {
            log.Debug("添加通道内存分组...");

            string mBlockId = null;

            // 调用内存管理模块添加分组
            log.Debug("调用内存管理模块添加通道内存分组");
            // DeepClone leaves the caller's token unchanged. The four fields set next replace any
            // same-named values it carried, so a Description passed by the caller never reaches
            // the request.
            JToken paramM = param.DeepClone();
            paramM["Size"] = 128;
            paramM["MinSize"] = 8;
            paramM["Category"] = "Channel";
            paramM["Description"] = "Channel Variable Group";
            ServerClient.CreateRequest("/TMMM/AppendGroup", paramM)
                .Success(mBlockIdObject =>
                {
                    log.Debug("内存管理模块成功添加通道内存分组");
                    // A reply that is not a string becomes null through the as cast, and the check
                    // below treats that like a failure.
                    mBlockId = mBlockIdObject as string;
                })
                .Error(ex =>
                {
                    log.Error(ex, "内存管理模块未能成功添加通道内存分组");
                })
                .Request();
            // mBlockId is set here only if the Success callback has run before Request() returns.
            // After an error, or an empty or non-string reply, null or empty goes back to the
            // caller once this is logged.
            if (string.IsNullOrEmpty(mBlockId))
            {
                log.Error("无法添加通道内存分组");
            }

            log.Debug("添加完成");
            return mBlockId;
        }
    }
}
