/*
 * Forwards memory group operations to the event server as memory block requests. CreateGroup and
 * AppendGroup copy the caller's JSON, mark the copy with the group block type, and send it to the
 * block create or append path. ClearGroup and DeleteGroup send the bare group ID to the block
 * clear or delete path. Each call builds a request, attaches success and error callbacks, then
 * calls Request(). The class keeps no state between calls and sees results only through those
 * callbacks.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.TMMM.Service.Impl
{
    /// <summary>
    /// 内存分组动作服务实现类
    /// </summary>
    [AppService(Name = "MemoryGroupActionService", Type = typeof(IMemoryGroupActionService))]
    public class MemoryGroupActionServiceImpl : IMemoryGroupActionService
    {
        //------------------------------------------------------------
        // 属性
        //------------------------------------------------------------

        /// <summary>
        /// 日志
        /// </summary>
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 事件服务端客户端接口
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        //------------------------------------------------------------
        // 接口实现
        //------------------------------------------------------------

        public string CreateGroup(JToken param)
        {
            log.Debug("创建内存分组...");
            // This stays null unless the success callback runs before Request() returns. A failed
            // or unanswered call therefore yields null rather than an exception.
            string groupId = null;
            log.Debug("调用内存管理模块创建内存块");
            // Setting BlockType on a deep copy leaves the caller's token unchanged.
            JToken eventParam = param.DeepClone();
            eventParam["BlockType"] = MemoryBlockTypeEnum.Group;
            ServerClient.CreateRequest("/Memory/Block/Action/Create", eventParam)
                .Success(groupIdObject =>
                {
                    log.Debug("内存管理模块成功创建内存块");
                    // The `as` cast turns any result that is not a string into null.
                    groupId = groupIdObject as string;
                })
                .Error(ex =>
                {
                    log.Error(ex, "内存管理模块未能成功创建内存块");
                })
                .Request();
            log.Debug("创建完成");
            return groupId;
        }

        public string AppendGroup(JToken param)
        {
            log.Debug("追加内存分组...");
            string groupId = null;
            log.Debug("调用内存管理模块追加内存块");
            JToken eventParam = param.DeepClone();
            // This is the same copy-and-mark step as CreateGroup, sent to the append path instead.
            // The ID returned is again only what the success callback set.
            eventParam["BlockType"] = MemoryBlockTypeEnum.Group;
            ServerClient.CreateRequest("/Memory/Block/Action/Append", eventParam)
                .Success(groupIdObject =>
                {
                    log.Debug("内存管理模块成功追加内存块");
                    groupId = groupIdObject as string;
                })
                .Error(ex =>
                {
                    log.Error(ex, "内存管理模块未能成功追加内存块");
                })
                .Request();
            log.Debug("追加完成");
            return groupId;
        }

        public void ClearGroup(string param)
        {
            log.Debug("清空内存分组...");
            log.Debug("调用内存管理模块清空内存块");
            // The ID string itself is the request payload. The error callback only logs, so a
            // failure does not reach the caller, and the method returns normally either way.
            ServerClient.CreateRequest("/Memory/Block/Action/Clear", param)
                .Success(_ =>
                {
                    log.Debug("内存管理模块成功清空内存块");
                })
                .Error(ex =>
                {
                    log.Error(ex, "内存管理模块未能成功清空内存块");
                })
                .Request();
            log.Debug("清空完成");
        }

        public void DeleteGroup(string param)
        {
            log.Debug("删除内存分组...");
            log.Debug("调用内存管理模块删除内存块");
            // As in ClearGroup, the ID is the whole payload and errors end in the log only.
            ServerClient.CreateRequest("/Memory/Block/Action/Delete", param)
                .Success(_ =>
                {
                    log.Debug("内存管理模块成功删除内存块");
                })
                .Error(ex =>
                {
                    log.Error(ex, "内存管理模块未能成功删除内存块");
                })
                .Request();
            log.Debug("删除完成");
        }
    }
}
