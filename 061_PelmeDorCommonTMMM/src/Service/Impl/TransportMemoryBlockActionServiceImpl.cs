/*
 * Keeps a tree of memory blocks stored as rows. Each block has an offset (StartIndex), a capacity
 * (Size), a used amount (UsedSize), a parent and sibling links; a parent also points to its first
 * and last linked child. CreateBlock adds a parentless root, AppendBlock packs a linked child
 * after the last one, InsertBlock places an unlinked child at a given offset, DeleteBlock unhooks
 * a block before removing its subtree, and ClearBlock removes all children. Rows are added and
 * read through BlockDbContext, single columns are changed through BlockMapper, and subtrees are
 * removed by the injected data-link delete service. A parent that is too small triggers an
 * OutOfMemory request to the event server.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.TMMM.Dao;
using PelmeDor.Common.TMMM.Entity;
using System;
using System.Collections.Generic;
using System.Text;

namespace PelmeDor.Common.TMMM.Service.Impl
{
    /// <summary>
    /// 传送带内存块动作服务实现类
    /// </summary>
    [AppService(Name = "TransportMemoryBlockActionService", Type = typeof(ITransportMemoryBlockActionService))]
    public class TransportMemoryBlockActionServiceImpl : ITransportMemoryBlockActionService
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
        /// 内存块数据连接动作服务接口
        /// </summary>
        [AppResource("DataLinkMemoryBlockActionService")]
        public IDataLinkMemoryBlockActionService BlockService;

        //------------------------------------------------------------
        // 接口实现
        //------------------------------------------------------------

        public string CreateBlock(JToken param)
        {
            // Validates the JSON fields, then adds one row for a new root block. Any failed check
            // returns null and adds nothing.
            log.Debug("创建内存块...");
            string blockId = null;
            string dataId = param.Value<string>("DataId");
            string blockType = param.Value<string>("BlockType");
            string storageArea = param.Value<string>("StorageArea");
            string category = param.Value<string>("Category");
            int startIndex = 0;
            // StartIndex is optional and stays 0 when absent or not a plain JSON value. If given,
            // it must be a non-negative multiple of 8, so 16 is accepted and 12 is rejected.
            if (param["StartIndex"] is JValue jStartIndex)
            {
                startIndex = jStartIndex.Value<int>();
                if (startIndex < 0)
                {
                    log.Error("被创建的内存块的起始地址[{0}]不能小于0", startIndex);
                    goto End;
                }
                if (startIndex > 0)
                {
                    int mod = startIndex % 8;
                    if (mod != 0)
                    {
                        log.Error("被创建的内存块的起始地址[{0}]必须是8的倍数", startIndex);
                        goto End;
                    }
                }
            }
            // Size must be a positive multiple of 8: 24 passes, while 20 and 0 are rejected.
            int minSize = param.Value<int>("Size");
            if (minSize <= 0)
            {
                log.Error("被创建的内存块的容量[{0}]不能小于等于0", minSize);
                goto End;
            }
            if (minSize > 0)
            {
                int mod = minSize % 8;
                if (mod != 0)
                {
                    log.Error("被创建的内存块的容量[{0}]必须是8的倍数", minSize);
                    goto End;
                }
            }
            string description = param.Value<string>("Description");

            log.Debug("创建根内存块");
            // The ID is generated only here, after every check has passed, so an early exit
            // returns null.
            blockId = Guid.NewGuid().ToString();
            MemoryBlockEntity blockEntity = new MemoryBlockEntity();
            blockEntity.Id = blockId;
            blockEntity.ParentId = null;
            blockEntity.DataId = dataId;
            blockEntity.ParentId = null;
            blockEntity.PrevId = null;
            blockEntity.NextId = null;
            blockEntity.FirstId = null;
            blockEntity.LastId = null;
            blockEntity.BlockType = blockType;
            blockEntity.StorageArea = storageArea;
            blockEntity.Category = category;
            blockEntity.StartIndex = startIndex;
            // A root starts with MinSize and Size both equal to the requested size and nothing
            // used. Its UsedSize grows later as children are appended or inserted.
            blockEntity.MinSize = minSize;
            blockEntity.Size = minSize;
            blockEntity.UsedSize = 0;
            // An empty description is stored as null, so stored descriptions are either null or
            // non-empty.
            if (string.IsNullOrEmpty(description))
            {
                blockEntity.Description = null;
            }
            else
            {
                blockEntity.Description = description;
            }
            BlockDbContext.Add(blockEntity);
        End:;
            log.Debug("创建完成");
            return blockId;
        }

        public string AppendBlock(JToken param)
        {
            // Appends a child at the end of a parent's linked child chain and returns the new ID.
            // It asks for more room through the overflow event when needed, and returns null on
            // any failure.
            log.Debug("追加内存块...");
            string blockId = null;
            string dataId = param.Value<string>("DataId");
            string parentId = param.Value<string>("ParentId");
            if (string.IsNullOrEmpty(parentId))
            {
                log.Error("被追加的内存块的父项ID不允许为空");
                goto End;
            }
            string blockType = param.Value<string>("BlockType");
            string storageArea = param.Value<string>("StorageArea");
            string category = param.Value<string>("Category");
            int size = param.Value<int>("Size");
            if (size <= 0)
            {
                log.Error("被追加的内存块的容量[{0}]不能小于等于0", size);
                goto End;
            }
            // MinSize defaults to Size but can be overridden by the caller. It is stored without
            // any range or alignment check.
            int minSize = size;
            if (param["MinSize"] is JValue jMinSize)
            {
                minSize = jMinSize.Value<int>();
            }
            // Size 1 is accepted as it is, but any larger size must be a multiple of 8: 1 and 16
            // pass, while 4 and 12 fail.
            if (size > 1)
            {
                int mod = size % 8;
                if (mod != 0)
                {
                    log.Error("被追加的内存块的容量[{0}]如果大于1，则必须是8的倍数", size);
                    goto End;
                }
            }
            string description = param.Value<string>("Description");

            // 获取父内存块数据
            MemoryBlockEntity parentBlockEntity = BlockDbContext.SelectByPrimaryKey(parentId);
            if (parentBlockEntity == null)
            {
                log.Error("无法获取ID为“{0}”的父内存块", parentId);
                goto End;
            }
            // 获取父内存块的第一个和最后一个子内存块的ID
            string firstChildBlockId = parentBlockEntity.FirstId;
            string lastChildBlockId = parentBlockEntity.LastId;
            // 检查剩余空间是否足够，不够则抛出内存报警事件
            int leftSize = parentBlockEntity.Size - parentBlockEntity.UsedSize;
            if (leftSize < size)
            {
                int extSize = size - leftSize;
                log.Debug("调用内存管理模块处理内存溢出事件");
                // This stays false unless the success callback sets it. An error response, or no
                // callback at all, therefore aborts the append before any row is written.
                bool eventResult = false;
                JToken eventParam = new JObject();
                eventParam["BlockId"] = parentId;
                eventParam["Size"] = extSize;
                ServerClient.CreateRequest("/Memory/Block/Event/OutOfMemory", eventParam)
                    .Success(eventResultObject =>
                    {
                        log.Debug("内存管理模块成功处理内存溢出事件");
                        eventResult = (bool)eventResultObject;
                    })
                    .Error(ex =>
                    {
                        log.Error(ex, "内存管理模块未能成功处理内存溢出事件");
                    })
                    .Request();
                if (!eventResult)
                {
                    log.Warn("内存溢出");
                    goto End;
                }
                log.Debug("重新获取父内存块[{0}]", parentId);
                parentBlockEntity = null;
                // The parent is read again so that the UsedSize added to below reflects the row
                // after the event was handled.
                parentBlockEntity = BlockDbContext.SelectByPrimaryKey(parentId);
                if (parentBlockEntity == null)
                {
                    log.Error("无法获取ID为“{0}”的父内存块", parentId);
                    goto End;
                }
            }

            // 获取父内存块的最后一个子内存块，如果存在
            MemoryBlockEntity lastChildBlockEntity = null;
            if (!string.IsNullOrEmpty(lastChildBlockId))
            {
                // A LastId that names no readable row aborts the append before anything is
                // written.
                lastChildBlockEntity = BlockDbContext.SelectByPrimaryKey(lastChildBlockId);
                if (lastChildBlockEntity == null)
                {
                    log.Error("无法获取父内存块[{0}]的最后一个子内存块[{1}]", parentId, lastChildBlockId);
                    goto End;
                }
            }

            // 添加游离内存块数据
            log.Debug("添加游离内存块");
            // The row is added with no links and StartIndex 0. The mapper calls that follow wire
            // it into the chain and set its offset.
            MemoryBlockEntity newBlockEntity = new MemoryBlockEntity();
            string newBlockId = Guid.NewGuid().ToString();
            newBlockEntity.Id = newBlockId;
            newBlockEntity.DataId = dataId;
            newBlockEntity.ParentId = parentId;
            newBlockEntity.PrevId = null;
            newBlockEntity.NextId = null;
            newBlockEntity.FirstId = null;
            newBlockEntity.LastId = null;
            newBlockEntity.BlockType = blockType;
            newBlockEntity.StorageArea = storageArea;
            newBlockEntity.Category = category;
            newBlockEntity.StartIndex = 0;
            newBlockEntity.MinSize = minSize;
            newBlockEntity.Size = size;
            newBlockEntity.UsedSize = 0;
            if (string.IsNullOrEmpty(description))
            {
                newBlockEntity.Description = null;
            }
            else
            {
                newBlockEntity.Description = description;
            }
            BlockDbContext.Add(newBlockEntity);

            // 内存块关系
            if (lastChildBlockEntity != null)
            {
                // 建立兄弟内存块关系
                log.Debug("建立兄弟内存块关系");
                // This is a two-way link: the old last child points forward to the new block, and
                // the new block points back to it.
                BlockMapper.UpdateNextId(lastChildBlockId, newBlockId);
                BlockMapper.UpdatePrevId(newBlockId, lastChildBlockId);
                // 修改新添加的内存块的起始地址
                int newStartIndex = lastChildBlockEntity.StartIndex + lastChildBlockEntity.Size;
                BlockMapper.UpdateStartIndex(newBlockId, newStartIndex);
            }
            // 建立父子内存块关系
            log.Debug("建立父子内存块关系");
            // FirstId is set only when the parent had no linked child yet, while LastId moves to
            // the new block on every successful append.
            if (string.IsNullOrEmpty(firstChildBlockId))
            {
                BlockMapper.UpdateFirstId(parentId, newBlockId);
            }
            BlockMapper.UpdateLastId(parentId, newBlockId);

            // 修改父内存块的已使用容量
            int newUserSize = parentBlockEntity.UsedSize + size;
            BlockMapper.UpdateUsedSize(parentId, newUserSize);

            blockId = newBlockId;
        End:;
            log.Debug("追加完成");
            return blockId;
        }

        public string InsertBlock(JToken param)
        {
            // Places a child at a caller-given offset inside the parent and returns its ID, or
            // null on failure. Unlike AppendBlock, it leaves sibling links and the parent's
            // FirstId/LastId untouched.
            log.Debug("插入内存块...");
            string blockId = null;
            string dataId = param.Value<string>("DataId");
            string parentId = param.Value<string>("ParentId");
            if (string.IsNullOrEmpty(parentId))
            {
                log.Error("被插入的内存块的父项ID不允许为空");
                goto End;
            }
            string blockType = param.Value<string>("BlockType");
            string storageArea = param.Value<string>("StorageArea");
            string category = param.Value<string>("Category");
            // StartIndex must be non-negative but, unlike in CreateBlock, need not be a multiple
            // of 8.
            int startIndex = param.Value<int>("StartIndex");
            if (startIndex < 0)
            {
                log.Error("被插入的内存块的起始地址[{0}]不允许小于0", startIndex);
                goto End;
            }
            int size = param.Value<int>("Size");
            if (size < 1)
            {
                log.Error("被插入的内存块的容量[{0}]不允许小于1", size);
                goto End;
            }
            if (size > 1)
            {
                int mod = size % 8;
                if (mod != 0)
                {
                    log.Error("被追加的内存块的容量[{0}]如果大于1，则必须是8的倍数", size);
                    goto End;
                }
            }
            string description = param.Value<string>("Description");

            // 获取父内存块数据
            MemoryBlockEntity parentBlockEntity = BlockDbContext.SelectByPrimaryKey(parentId);
            if (parentBlockEntity == null)
            {
                log.Error("无法获取ID为“{0}”的父内存块", parentId);
                goto End;
            }
            // 检查剩余空间是否足够，不够则抛出内存报警事件
            int leftIndex = startIndex + size;
            if (leftIndex > parentBlockEntity.Size)
            {
                int extSize = leftIndex - parentBlockEntity.Size;
                log.Debug("调用内存管理模块处理内存溢出事件");
                bool eventResult = false;
                JToken eventParam = new JObject();
                eventParam["BlockId"] = parentId;
                eventParam["Size"] = extSize;
                ServerClient.CreateRequest("/Memory/Block/Event/OutOfMemory", eventParam)
                    .Success(eventResultObject =>
                    {
                        log.Debug("内存管理模块成功处理内存溢出事件");
                        eventResult = (bool)eventResultObject;
                    })
                    .Error(ex =>
                    {
                        log.Error(ex, "内存管理模块未能成功处理内存溢出事件");
                    })
                    .Request();
                if (!eventResult)
                {
                    log.Warn("内存溢出");
                    goto End;
                }
                log.Debug("重新获取父内存块");
                parentBlockEntity = null;
                parentBlockEntity = BlockDbContext.SelectByPrimaryKey(parentId);
                if (parentBlockEntity == null)
                {
                    log.Error("无法获取ID为“{0}”的父内存块", parentId);
                    goto End;
                }
            }

            // 添加游离内存块数据
            log.Debug("添加游离内存块");
            MemoryBlockEntity newBlockEntity = new MemoryBlockEntity();
            string newBlockId = Guid.NewGuid().ToString();
            newBlockEntity.Id = newBlockId;
            newBlockEntity.DataId = dataId;
            newBlockEntity.ParentId = parentId;
            newBlockEntity.PrevId = null;
            newBlockEntity.NextId = null;
            newBlockEntity.FirstId = null;
            newBlockEntity.LastId = null;
            newBlockEntity.BlockType = blockType;
            newBlockEntity.StorageArea = storageArea;
            newBlockEntity.Category = category;
            // An inserted block counts itself as full: MinSize, Size and UsedSize all equal the
            // requested size.
            newBlockEntity.StartIndex = startIndex;
            newBlockEntity.MinSize = size;
            newBlockEntity.Size = size;
            newBlockEntity.UsedSize = size;
            if (string.IsNullOrEmpty(description))
            {
                newBlockEntity.Description = null;
            }
            else
            {
                newBlockEntity.Description = description;
            }
            BlockDbContext.Add(newBlockEntity);

            // 调整父内存块的已使用容量
            if (parentBlockEntity.UsedSize < leftIndex)
            {
                int newParentUsedSize = leftIndex;
                int mod2 = newParentUsedSize % 8;
                if (mod2 != 0)
                {
                    int quotient = newParentUsedSize / 8;
                    int factor = quotient + 1;
                    newParentUsedSize = factor * 8;
                }
                log.Debug("更新父内存块[{0}]的已使用内存量", parentId, newParentUsedSize);
                BlockMapper.UpdateUsedSize(parentId, newParentUsedSize);
            }

            blockId = newBlockId;
        End:;
            log.Debug("插入完成");
            return blockId;
        }

        public void DeleteBlock(string param)
        {
            // Detaches a block from its parent's bookkeeping, then hands the ID to the data-link
            // delete service, which removes the row and every descendant but fixes no links. That
            // is why the relinking here must come first. A block without a ParentId goes straight
            // to removal.
            log.Debug("删除内存块...");
            if (string.IsNullOrEmpty(param))
            {
                log.Error("无法获取需要删除的内存块的ID");
                goto End;
            }
            MemoryBlockEntity blockEntity = BlockDbContext.SelectByPrimaryKey(param);
            if (blockEntity == null)
            {
                log.Error("无法获取ID为“{0}”的内存块", param);
                goto End;
            }

            // 父内存块
            string parentId = blockEntity.ParentId;
            MemoryBlockEntity parentBlockEntity;
            if (!string.IsNullOrEmpty(parentId))
            {
                parentBlockEntity = BlockDbContext.SelectByPrimaryKey(parentId);
                if (parentBlockEntity == null)
                {
                    log.Error("无法获取ID为“{0}”的父内存块", parentId);
                    goto End;
                }

                // 判断父内存块是否存在链接的子内存块
                string firstId = parentBlockEntity.FirstId;
                // An empty FirstId means the parent has no linked chain. UsedSize is then rebuilt
                // from the remaining children instead of being reduced by this block's size.
                if (string.IsNullOrEmpty(firstId))
                {
                    log.Debug("重新计算父内存块[{0}]的已使用容量", param);
                    int newUsedSize = 0;
                    // Picks the sibling with the highest start_index, preferring the larger size
                    // on ties, and excludes the block being deleted. Quotes in both IDs are
                    // doubled so each stays one string literal.
                    StringBuilder appendixBuilder = new StringBuilder("parent_id = '");
                    appendixBuilder.Append(parentId.Replace("'", "''"));
                    appendixBuilder.Append("' AND id != '");
                    appendixBuilder.Append(param.Replace("'", "''"));
                    appendixBuilder.Append("' ORDER BY start_index DESC, size DESC LIMIT 1");
                    MemoryBlockEntity lastSiblingBlockEntity = BlockDbContext.SelectOneByWhere(appendixBuilder.ToString());
                    if (lastSiblingBlockEntity != null)
                    {
                        // Example: with remaining siblings at 0 (size 8) and at 24 (size 1), the
                        // one at 24 is picked. It ends at 25, so UsedSize becomes 32. With no
                        // sibling left, UsedSize becomes 0.
                        int temp = lastSiblingBlockEntity.StartIndex + lastSiblingBlockEntity.Size;
                        newUsedSize = temp;
                        int mod = temp % 8;
                        if (mod != 0)
                        {
                            int quotient = newUsedSize / 8;
                            int factor = quotient + 1;
                            newUsedSize = factor * 8;
                        }
                    }
                    if (newUsedSize != parentBlockEntity.UsedSize)
                    {
                        log.Debug("更新父内存块[{0}]的已使用容量[{1}]", parentId, newUsedSize);
                        BlockMapper.UpdateUsedSize(parentId, newUsedSize);
                    }
                }
                else
                {
                    // 兄弟内存块
                    string prevId = blockEntity.PrevId;
                    // A PrevId or NextId whose row cannot be read leaves that neighbour null. The
                    // block is then treated as having no neighbour on that side.
                    MemoryBlockEntity prevBlockEntity = null;
                    if (!string.IsNullOrEmpty(prevId))
                    {
                        prevBlockEntity = BlockDbContext.SelectByPrimaryKey(prevId);
                    }
                    string nextId = blockEntity.NextId;
                    MemoryBlockEntity nextBlockEntity = null;
                    if (!string.IsNullOrEmpty(nextId))
                    {
                        nextBlockEntity = BlockDbContext.SelectByPrimaryKey(nextId);
                    }

                    // 更改指向被删除的内存块的兄弟内存块的引用
                    log.Debug("更新兄弟内存块关系和父子内存块关系");
                    // There are four cases, based on which neighbours were found. With both, they
                    // are joined to each other. With only the previous one, it becomes the
                    // parent's last child. With only the next one, it becomes the parent's first
                    // child. With neither, both parent pointers are cleared.
                    if (prevBlockEntity != null)
                    {
                        // 前后都存在
                        if (nextBlockEntity != null)
                        {
                            BlockMapper.UpdateNextId(prevId, nextId);
                            BlockMapper.UpdatePrevId(nextId, prevId);
                        }
                        // 只存在前面一个，表示最后一个
                        else
                        {
                            BlockMapper.UpdateNextId(prevId, null);
                            BlockMapper.UpdateLastId(parentId, prevId);
                        }
                    }
                    else
                    {
                        // 只存在后面一个，表示第一个
                        if (nextBlockEntity != null)
                        {
                            BlockMapper.UpdatePrevId(nextId, null);
                            BlockMapper.UpdateFirstId(parentId, nextId);
                        }
                        // 前后都不存在
                        else
                        {
                            BlockMapper.UpdateFirstId(parentId, null);
                            BlockMapper.UpdateLastId(parentId, null);
                        }
                    }

                    // 修改下一个兄弟内存块的起始地址
                    if (nextBlockEntity != null)
                    {
                        // 移动后面的内存块到前面一个内存块的尾部位置
                        int newStartIndex = 0;
                        // The next sibling moves to where the deleted block's slot began: the end
                        // of the previous sibling, or 0 if there is none. Example: a previous
                        // sibling at 0 with size 16 puts the next one at 16. The move is done by
                        // the event server's UpdateStartIndex handler, and a failure there is only
                        // logged.
                        if (prevBlockEntity != null)
                        {
                            newStartIndex = prevBlockEntity.StartIndex + prevBlockEntity.Size;
                        }
                        log.Debug("调用内存管理模块修改下一个兄弟内存块的起始地址");
                        JToken param1 = new JObject();
                        param1["BlockId"] = nextId;
                        param1["StartIndex"] = newStartIndex;
                        ServerClient.CreateRequest("/Memory/Block/Event/UpdateStartIndex", param1)
                            .Success(_ =>
                            {
                                log.Debug("内存管理模块成功修改下一个兄弟内存块的起始地址");
                            })
                            .Error(ex =>
                            {
                                log.Error(ex, "内存管理模块未能成功修改下一个兄弟内存块的起始地址");
                            })
                            .Request();
                    }

                    // 更新父内存块的已使用容量
                    log.Debug("更新父内存块[{0}]的已使用容量", parentId);
                    // In the linked case, UsedSize drops by the deleted block's own size. Example:
                    // 48 used minus a 16-byte block leaves 32.
                    int newUsedSize = parentBlockEntity.UsedSize - blockEntity.Size;
                    BlockMapper.UpdateUsedSize(parentId, newUsedSize);
                }
            }

            // 删除被删除的内存块本身
            BlockService.DeleteBlock(param);
        End:;
            log.Debug("删除完成");
        }

        public void ClearBlock(string param)
        {
            // Empties a block: it resets the block's child pointers and UsedSize, then deletes
            // each direct child with its descendants. The block's own row, Size and StartIndex
            // stay.
            log.Debug("清空内存块...");
            if (string.IsNullOrEmpty(param))
            {
                log.Error("无法获取需要清空的内存块的ID");
                goto End;
            }
            MemoryBlockEntity blockEntity = BlockDbContext.SelectByPrimaryKey(param);
            if (blockEntity == null)
            {
                log.Error("无法获取ID为“{0}”的内存块", param);
                goto End;
            }

            // 递归删除子内存块
            string firstBlockId = blockEntity.FirstId;
            // Each reset is written only when the stored value is not already empty or zero.
            if (!string.IsNullOrEmpty(firstBlockId))
            {
                BlockMapper.UpdateFirstId(param, null);
            }
            string lastBlockId = blockEntity.LastId;
            if (!string.IsNullOrEmpty(lastBlockId))
            {
                BlockMapper.UpdateLastId(param, null);
            }
            int usedSize = blockEntity.UsedSize;
            if (usedSize != 0)
            {
                BlockMapper.UpdateUsedSize(param, 0);
            }
            // Children are found by parent_id rather than by walking the sibling chain, so
            // unlinked children placed by InsertBlock are deleted too.
            List<MemoryBlockEntity> blockEntityList = BlockDbContext.SelectByWhere("parent_id = '" + param.Replace("'", "''") + "'");
            string blockId;
            if (blockEntityList != null && blockEntityList.Count > 0)
            {
                if (blockEntityList.Count > 0)
                {
                    foreach (MemoryBlockEntity itBlockEntity in blockEntityList)
                    {
                        blockId = itBlockEntity.Id;
                        // Each child goes through the data-link service, not this class's
                        // DeleteBlock, so no relinking or start index requests run. The parent's
                        // pointers and UsedSize were already reset above.
                        BlockService.DeleteBlock(blockId);
                    }
                }
            }
        End:;
            log.Debug("清空完成");
        }
    }
}
