/*
 * Computes derived sizes of memory blocks. It reads blocks from the database context to sum start
 * addresses up the parent chain, and it asks the block service for children to sum free capacity.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using PelmeDor.Common.TMMM.Dao;
using PelmeDor.Common.TMMM.Entity;

namespace PelmeDor.Common.TMMM.Service.Impl
{
    /// <summary>
    /// 内存块统计服务实现
    /// </summary>
    [AppService(Name = "MemoryBlockCountService", Type = typeof(IMemoryBlockCountService))]
    public class MemoryBlockCountServiceImpl : IMemoryBlockCountService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 内存块数据连接器
        /// </summary>
        [AppResource("MemoryBlockDbContext")]
        public MemoryBlockDbContext BlockDbContext;

        /// <summary>
        /// 内存块服务
        /// </summary>
        [AppResource("MemoryBlockService")]
        public IMemoryBlockService BlockService;

        /// <summary>
        /// 获取内存块的绝对地址：内存块及其所有父内存块的起始地址之和
        /// </summary>
        /// <param name="param">内存块的ID</param>
        /// <returns>内存块的绝对地址</returns>
        public int GetAbsoluteAddress(string param)
        {
            int address = 0;
            string blockId = param;
            // Each pass adds the block's StartIndex and moves to its parent until it reaches a
            // block with no ParentId. For example, StartIndex 8 under a parent at 16 under a root
            // at 0 gives 24; a null or empty param gives 0.
            while (!string.IsNullOrEmpty(blockId))
            {
                MemoryBlockEntity block = BlockDbContext.SelectByPrimaryKey(blockId);
                // A missing block ends the walk, and the sum reached so far is still returned, so
                // the result can be partial.
                if (block == null)
                {
                    log.Error("无法获取ID为“{0}”的内存块", blockId);
                    break;
                }
                address += block.StartIndex;
                blockId = block.ParentId;
            }
            log.Debug("内存块[{0}]的绝对地址: {1}", param, address);
            return address;
        }

        /// <summary>
        /// 获取内存块的空闲容量总和：尾部未使用的容量加上空闲的子内存块（没有数据ID）的容量
        /// </summary>
        /// <param name="param">内存块的ID</param>
        /// <returns>空闲容量</returns>
        public int GetTotalFreeSize(string param)
        {
            // An unknown block returns 0, which cannot be told apart from a block that has no free
            // space.
            MemoryBlockEntity block = BlockDbContext.SelectByPrimaryKey(param);
            if (block == null)
            {
                log.Error("无法获取ID为“{0}”的内存块", param);
                return 0;
            }
            // For example, with Size 100, UsedSize 60, and children of Size 10 and 6 that have no
            // DataId, the free size is 40 + 10 + 6 = 56.
            int freeSize = block.Size - block.UsedSize;
            JArray children = BlockService.GetBlockListByParentId(param);
            // A null child list leaves only the unused tail, and children that have a DataId are
            // skipped.
            if (children != null)
            {
                foreach (JToken child in children)
                {
                    if (string.IsNullOrEmpty(child.Value<string>("DataId")))
                    {
                        freeSize += child.Value<int>("Size");
                    }
                }
            }
            return freeSize;
        }
    }
}
