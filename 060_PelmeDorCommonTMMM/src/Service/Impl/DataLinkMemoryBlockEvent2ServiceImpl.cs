/*
 * Handles the event raised after a memory block is freed. It loads the block from
 * MemoryBlockDbContext and merges it with a free previous sibling, then with a free next sibling,
 * through the Calculation2/Merge request, re-reading the surviving block after each merge. It then
 * asks for the surviving free block to be deleted when it has no next sibling. A block counts as
 * free when its DataId is empty.
 */
using System;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using PelmeDor.Common.TMMM.Dao;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using NLog;
using PelmeDor.Common.TMMM.Entity;

namespace PelmeDor.Common.TMMM.Service.Impl
{
    /// <summary>
    /// 数据块链事件服务模块内存块事件服务实现
    /// </summary>
    [AppService(Name = "DataLinkMemoryBlockEvent2Service", Type = typeof(IDataLinkMemoryBlockEvent2Service))]
    public class DataLinkMemoryBlockEvent2ServiceImpl : IDataLinkMemoryBlockEvent2Service
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 服务端客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 内存块数据库上下文
        /// </summary>
        [AppResource("MemoryBlockDbContext")]
        public MemoryBlockDbContext BlockDbContext;

        /// <summary>
        /// 内存块被释放事件
        /// </summary>
        /// <param name="param">已被释放的内存块ID</param>
        public void Released(string param)
        {
            log.Debug("内存块被释放事件...");

            // Each early exit jumps to done, so the completion message is logged on every path; a
            // null or empty id stops the handler before any lookup.
            if (string.IsNullOrEmpty(param))
            {
                log.Error("无法获取被释放的内存块的ID");
                goto done;
            }

            MemoryBlockEntity block = BlockDbContext.SelectByPrimaryKey(param);
            if (null == block)
            {
                log.Error("无法获取ID为“{0}”的内存块", param);
                goto done;
            }

            string dataId = block.DataId;
            // Only a free block takes part in merging; a block that still holds data is left
            // untouched.
            if (!string.IsNullOrEmpty(dataId))
            {
                log.Error("内存块[{0}]不是空闲内存块", param);
                goto done;
            }

            string prevId = block.PrevId;

            MemoryBlockEntity prevBlock = null;
            if (!string.IsNullOrEmpty(prevId))
            {
                prevBlock = BlockDbContext.SelectByPrimaryKey(prevId);
            }

            // With blocks A (free), B (released) and C (free), B is merged into A here and A
            // becomes the current block, so the next-sibling step below works on A and merges C
            // into it.
            if (null != prevBlock)
            {
                string prevDataId = prevBlock.DataId;
                if (string.IsNullOrEmpty(prevDataId))
                {
                    log.Debug("调用内存管理模块2合并空闲内存块");

                    JObject mergeParam = new JObject();
                    mergeParam["TargetId"] = prevId;
                    mergeParam["SourceId"] = param;

                    ServerClient.CreateRequest("/Memory/Block/Calculation2/Merge", mergeParam)
                    .Success(_ => { log.Debug("内存管理模块2成功合并空闲内存块"); })
                    .Error(ex => { log.Error("内存管理模块2未能成功合并空闲内存块"); })
                    .Request();

                    block = null;

                    // Re-reads the previous block, which is now the merge target, so the NextId
                    // checked below comes from the merged block rather than the absorbed one.
                    block = BlockDbContext.SelectByPrimaryKey(prevId);
                    if (null == block)
                    {
                        log.Error("无法获取合并后的空闲内存块[{0}]", prevId);
                        goto done;
                    }
                }
            }

            string nextId = block.NextId;

            MemoryBlockEntity nextBlock = null;
            if (!string.IsNullOrEmpty(nextId))
            {
                nextBlock = BlockDbContext.SelectByPrimaryKey(nextId);
            }

            string parentId;

            if (null != nextBlock)
            {
                string nextDataId = nextBlock.DataId;
                if (string.IsNullOrEmpty(nextDataId))
                {
                    // 合并到目标块
                    parentId = block.Id;
                    log.Debug("调用内存管理模块2合并空闲内存块");

                    JObject mergeParam = new JObject();
                    // The current block, which may already be the previous block after the first
                    // merge, is the target, and the next block is absorbed into it.
                    mergeParam["TargetId"] = parentId;
                    mergeParam["SourceId"] = nextBlock.Id;

                    ServerClient.CreateRequest("/Memory/Block/Calculation2/Merge", mergeParam)
                    .Success(_ => { log.Debug("内存管理模块2成功合并空闲内存块"); })
                    .Error(ex => { log.Error("内存管理模块2未能成功合并空闲内存块"); })
                    .Request();

                    block = null;

                    block = BlockDbContext.SelectByPrimaryKey(parentId);
                    if (null == block)
                    {
                        log.Error("无法获取合并后的空闲内存块[{0}]", parentId);
                        goto done;
                    }
                }
            }

            nextId = null;
            // Re-reads NextId from the block that survived the merges; a remaining next sibling
            // means this free block is not at the end, so nothing is deleted.
            nextId = block.NextId;

            if (!string.IsNullOrEmpty(nextId))
            {
                goto done;
            }

            // 自动销毁最后一个空闲内存块
            log.Debug("删除最后一个空闲子内存块[{0}]", block.Id);

            log.Debug("调用内存管理模块删除内存块");

            // A free block with no next sibling is removed rather than kept as trailing free
            // space.
            ServerClient.CreateRequest("/Memory/Block/Action/Delete", block.Id)
            .Success(_ => { log.Debug("内存管理模块成功删除内存块"); })
            .Error(ex => { log.Error(ex, "内存管理模块未能成功删除内存块"); })
            .Request();

        done:
            log.Debug("事件完成");
        }
    }
}
