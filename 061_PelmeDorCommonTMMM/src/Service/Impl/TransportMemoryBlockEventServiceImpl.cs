/*
 * Handles memory block events: moving a chain of sibling blocks, telling the module monitor that a
 * block and everything under it moved, and asking the memory management module to expand a block
 * that ran out of room. UpdateStartIndex follows the NextId chain from the given block. For each
 * block whose start changes, it writes the new start through BlockMapper and then calls
 * StartIndexChanged. StartIndexChanged reports the block to BlockMonitor and recurses through the
 * children that BlockService lists. OutOfMemory reads the block before and after the expand
 * request and compares its growth with the missing size.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using PelmeDor.Common.TMMM.Dao;
using PelmeDor.Common.TMMM.Entity;

namespace PelmeDor.Common.TMMM.Service.Impl
{
    /// <summary>
    /// 传送带内存块事件服务实现类
    /// </summary>
    [AppService(Name = "TransportMemoryBlockEventService", Type = typeof(ITransportMemoryBlockEventService))]
    public class TransportMemoryBlockEventServiceImpl : ITransportMemoryBlockEventService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 事件服务端客户端接口
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 内存块数据连接器
        /// </summary>
        [AppResource("MemoryBlockDbContext")]
        public MemoryBlockDbContext BlockDbContext;

        /// <summary>
        /// 内存块持久层接口
        /// </summary>
        [AppResource("MemoryBlockMapper")]
        public IMemoryBlockMapper BlockMapper;

        /// <summary>
        /// 内存块服务
        /// </summary>
        [AppResource("MemoryBlockService")]
        public IMemoryBlockService BlockService;

        /// <summary>
        /// 模块内存块监视器
        /// </summary>
        [AppResource("ModuleBlockMonitor")]
        public IModuleBlockMonitor BlockMonitor;

        /// <summary>
        /// 修改内存块的起始地址，其后链接的兄弟内存块依次紧随其后
        /// </summary>
        /// <param name="param">{ BlockId, StartIndex }</param>
        public void UpdateStartIndex(JToken param)
        {
            log.Debug("修改内存块的起始地址...");
            // StartIndex is the new start of the first block, and each later sibling starts where
            // the one before it ends.
            string blockId = param.Value<string>("BlockId");
            int startIndex = param.Value<int>("StartIndex");
            // The loop ends at an empty NextId or a missing block. For example, blocks of size 4
            // and 8 starting at 10 get starts 10 and 14, and a third block would get 22.
            while (!string.IsNullOrEmpty(blockId))
            {
                MemoryBlockEntity block = BlockDbContext.SelectByPrimaryKey(blockId);
                if (block == null)
                {
                    log.Error("无法获取ID为“{0}”的内存块", blockId);
                    break;
                }
                // An unchanged block is neither written nor reported, but the running start still
                // moves past it, so later siblings are still checked.
                if (block.StartIndex != startIndex)
                {
                    BlockMapper.UpdateStartIndex(blockId, startIndex);
                    StartIndexChanged(blockId);
                }
                startIndex += block.Size;
                blockId = block.NextId;
            }
            log.Debug("修改完成");
        }

        /// <summary>
        /// 内存块移动了：内存块和它所有的子内存块都通知监视器
        /// </summary>
        /// <param name="param">被移动了的内存块的ID</param>
        public void StartIndexChanged(string param)
        {
            // An empty ID ends this branch of the recursion; a child token without an Id arrives
            // here as null and is logged the same way.
            if (string.IsNullOrEmpty(param))
            {
                log.Error("无法获取被移动的内存块的ID");
                return;
            }
            BlockMonitor.Moved(param);
            // Each child is handled only after its parent is reported, so the whole subtree is
            // notified depth first.
            JArray children = BlockService.GetBlockListByParentId(param);
            if (children != null)
            {
                foreach (JToken child in children)
                {
                    StartIndexChanged(child.Value<string>("Id"));
                }
            }
        }

        /// <summary>
        /// 内存溢出：请求扩展内存块
        /// </summary>
        /// <param name="param">{ BlockId, Size: 缺少的容量 }</param>
        /// <returns>内存块是否扩展了足够的容量</returns>
        public bool OutOfMemory(JToken param)
        {
            log.Debug("处理内存溢出事件...");
            string blockId = param.Value<string>("BlockId");
            int size = param.Value<int>("Size");
            // An empty ID is not looked up, so it returns false before any request is sent, just
            // like an unknown ID.
            MemoryBlockEntity block = string.IsNullOrEmpty(blockId) ? null : BlockDbContext.SelectByPrimaryKey(blockId);
            if (block == null)
            {
                log.Error("无法获取ID为“{0}”的内存块", blockId);
                return false;
            }
            // The whole param, including Size, is forwarded to the expand route; a failure is only
            // logged, and the result comes from rereading the block.
            ServerClient.CreateRequest("/Memory/Block/Calculation/Expand", param)
                .Success(_ =>
                {
                    log.Debug("内存管理模块成功扩展内存块");
                })
                .Error(ex =>
                {
                    log.Error(ex, "内存管理模块未能成功扩展内存块");
                })
                .Request();
            MemoryBlockEntity expanded = BlockDbContext.SelectByPrimaryKey(blockId);
            // True only when the block grew by at least the missing size: a Size that goes from 16
            // to 32 with 10 missing gives 16 >= 10. If the block is gone afterwards, the result is
            // false.
            bool result = expanded != null && expanded.Size - block.Size >= size;
            log.Debug("处理完成: {0}", result);
            return result;
        }
    }
}
