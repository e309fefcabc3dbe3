/*
 * Grows and shrinks memory blocks inside their parent. Recovery trims a block down to its aligned
 * used size, and Expand grows it, first asking the memory module to grow the parent when the
 * parent lacks room. Both then call Resized, which corrects the parent's UsedSize and shifts the
 * next sibling.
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
    /// 传送带内存块计算服务实现类：扩展和回收内存块的容量。根内存块（存储区）的容量固定。
    /// </summary>
    [AppService(Name = "TransportMemoryBlockCalculationService", Type = typeof(ITransportMemoryBlockCalculationService))]
    public class TransportMemoryBlockCalculationServiceImpl : ITransportMemoryBlockCalculationService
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
        /// 内存块数据连接事件服务（内存对齐）
        /// </summary>
        [AppResource("DataLinkMemoryBlockEventService")]
        public IDataLinkMemoryBlockEventService EventService;

        /// <summary>
        /// 回收内存块尾部未使用的容量，但不小于最小容量
        /// </summary>
        /// <param name="param">内存块的ID</param>
        public void Recovery(string param)
        {
            log.Debug("回收内存块...");
            // An empty ID skips the database lookup and is treated like a missing block.
            MemoryBlockEntity block = string.IsNullOrEmpty(param) ? null : BlockDbContext.SelectByPrimaryKey(param);
            if (block == null)
            {
                log.Error("无法获取ID为“{0}”的内存块", param);
                return;
            }
            // The used size is aligned first, then raised to MinSize if below it. For example,
            // Size 64, aligned 40 and MinSize 48 give newSize 48, freeing 16.
            int newSize = EventService.AlignmentByte(block.UsedSize);
            if (newSize < block.MinSize)
            {
                newSize = block.MinSize;
            }
            int freedSize = block.Size - newSize;
            // The method only ever shrinks; when freedSize is 0 or negative, nothing is written.
            if (freedSize > 0)
            {
                BlockMapper.UpdateSize(param, newSize);
                // The negative change lowers the parent's UsedSize by the freed amount and pulls
                // the next sibling closer.
                Resized(block, newSize, -freedSize);
            }
            log.Debug("回收完成");
        }

        /// <summary>
        /// 扩展内存块的容量；父内存块的空间不足时先扩展父内存块
        /// </summary>
        /// <param name="param">{ BlockId, Size: 需要增加的容量 }</param>
        public void Expand(JToken param)
        {
            log.Debug("扩展内存块...");
            string blockId = param.Value<string>("BlockId");
            // The requested growth is aligned before any check, so a size that aligns to 0 or less
            // returns without changes.
            int size = EventService.AlignmentByte(param.Value<int>("Size"));
            MemoryBlockEntity block = string.IsNullOrEmpty(blockId) ? null : BlockDbContext.SelectByPrimaryKey(blockId);
            if (block == null)
            {
                log.Error("无法获取ID为“{0}”的内存块", blockId);
                return;
            }
            if (size <= 0)
            {
                return;
            }
            string parentId = block.ParentId;
            // A block without a parent is a root, whose size is fixed, so it cannot grow.
            if (string.IsNullOrEmpty(parentId))
            {
                log.Warn("根内存块[{0}]的容量[{1}]固定，无法扩展", blockId, block.Size);
                return;
            }
            MemoryBlockEntity parent = BlockDbContext.SelectByPrimaryKey(parentId);
            if (parent == null)
            {
                log.Error("无法获取ID为“{0}”的父内存块", parentId);
                return;
            }
            // Only the parent's unused tail counts as room. For example, with parent Size 100,
            // UsedSize 90 and a need of 16, the parent is asked to grow by 6.
            int leftSize = parent.Size - parent.UsedSize;
            if (leftSize < size)
            {
                bool eventResult = false;
                JToken eventParam = new JObject();
                eventParam["BlockId"] = parentId;
                eventParam["Size"] = size - leftSize;
                ServerClient.CreateRequest("/Memory/Block/Event/OutOfMemory", eventParam)
                    .Success(eventResultObject =>
                    {
                        eventResult = (bool)eventResultObject;
                    })
                    .Error(ex =>
                    {
                        log.Error(ex, "内存管理模块未能成功处理内存溢出事件");
                    })
                    .Request();
                // eventResult stays false unless the handler returns true; a false result or a
                // failed request leaves every size unchanged.
                if (!eventResult)
                {
                    log.Warn("内存溢出");
                    return;
                }
            }
            // The block's size is written only after the parent has room, and Resized then raises
            // the parent's UsedSize by size.
            BlockMapper.UpdateSize(blockId, block.Size + size);
            Resized(block, block.Size + size, size);
            log.Debug("扩展完成");
        }

        /// <summary>
        /// 内存块的容量改变了：父内存块的已使用容量随之改变，其后的兄弟内存块随之移动
        /// </summary>
        private void Resized(MemoryBlockEntity block, int newSize, int change)
        {
            // A root block has no parent to update, so only the sibling shift applies to it.
            if (!string.IsNullOrEmpty(block.ParentId))
            {
                // The parent is read again here rather than reusing Expand's copy, because the
                // out-of-memory handling may have changed its UsedSize.
                MemoryBlockEntity parent = BlockDbContext.SelectByPrimaryKey(block.ParentId);
                BlockMapper.UpdateUsedSize(block.ParentId, parent.UsedSize + change);
            }
            if (!string.IsNullOrEmpty(block.NextId))
            {
                JToken moveParam = new JObject();
                moveParam["BlockId"] = block.NextId;
                // The next sibling starts right after the resized block; for example, StartIndex
                // 32 with newSize 48 moves it to 80. Only that sibling's ID is sent.
                moveParam["StartIndex"] = block.StartIndex + newSize;
                ServerClient.CreateRequest("/Memory/Block/Event/UpdateStartIndex", moveParam)
                    .Success(_ =>
                    {
                        log.Debug("内存管理模块成功移动其后的兄弟内存块");
                    })
                    .Error(ex =>
                    {
                        log.Error(ex, "内存管理模块未能成功移动其后的兄弟内存块");
                    })
                    .Request();
            }
        }
    }
}
