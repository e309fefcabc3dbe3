/*
 * Assigns blocks of memory under a parent item to a data ID and releases them, with storage split
 * between a local block table and a remote memory management module reached through the event
 * server. AllocBlock looks up the smallest free block under the parent that is big enough. If none
 * exists, it asks the module to append a new block. If one exists, it either reuses the block when
 * the size matches exactly or asks the module to cut a piece out of it. MallocBlock does the same
 * for a fixed address range and falls back to AllocBlock when no free block covers that range.
 * FreeBlock clears a block, empties its data ID so the lookups above treat it as free again, and
 * announces the release; invalid input is logged and yields null or nothing rather than an
 * exception.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using NLog;
using PelmeDor.Common.TMMM.Dao;
using PelmeDor.Common.TMMM.Entity;
using Newtonsoft.Json.Linq;
using System;
using System.Text;

namespace PelmeDor.Common.TMMM.Service.Impl
{
    /// <summary>
    /// 数据集内存块动作服务实现（第2版）
    /// </summary>
    [AppService(Name = "DataLinkMemoryBlockAction2Service", Type = typeof(IDataLinkMemoryBlockAction2Service))]
    public class DataLinkMemoryBlockAction2ServiceImpl : IDataLinkMemoryBlockAction2Service
    {
        /// <summary>
        /// 日志
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 事件服务器的客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 内存块数据库上下文
        /// </summary>
        [AppResource("MemoryBlockDbContext")]
        public MemoryBlockDbContext BlockDbContext;

        /// <summary>
        /// 内存块的DAO接口
        /// </summary>
        [AppResource("MemoryBlockMapper")]
        public IMemoryBlockMapper BlockMapper;

        /// <summary>
        /// 内存块的DAO接口
        /// </summary>
        [AppResource("MemoryBlock2Mapper")]
        public IMemoryBlock2Mapper Block2Mapper;

        /// <summary>
        /// 分配内存块
        /// </summary>
        /// <param name="param">被分配的内存块的数据ID，父项ID，用途，类别，容量，描述</param>
        /// <returns>内存块的ID</returns>
        public string AllocBlock(JToken param)
        {
            log.Debug("分配内存块...");
            // Stays null on every validation or lookup failure, so a null return is the caller's
            // only sign that nothing was allocated.
            string blockId = null;
            if (param == null)
            {
                log.Error("无法获取分配内存块的参数");
            }
            else
            {
                // 获取被分配的内存块的数据ID
                string dataId = param.Value<string>("DataId");
                // Validation runs in a fixed order (DataId, ParentId, Size), and only the first
                // failure is logged before the method falls through to return null.
                if (string.IsNullOrEmpty(dataId))
                {
                    log.Error("被分配的内存块的数据ID不允许为空");
                }
                else
                {
                    // 获取被分配的内存块的父项ID
                    string parentId = param.Value<string>("ParentId");
                    if (string.IsNullOrEmpty(parentId))
                    {
                        log.Error("被分配的内存块的父项ID不允许为空");
                    }
                    else
                    {
                        // 获取被分配的内存块的存储区域
                        string storageArea = param.Value<string>("StorageArea");

                        // 获取被分配的内存块的类别
                        string category = param.Value<string>("Category");

                        // 获取被分配的内存块的容量
                        int size = param.Value<int>("Size");
                        // Size is read with Value<int>, so a missing Size reads as 0 and is
                        // rejected here like any value below 1.
                        if (size < 1)
                        {
                            log.Error("被分配的内存块的容量[{0}]不允许小于1", size);
                        }
                        else
                        {
                            // 获取被分配的内存块的描述
                            string description = param.Value<string>("Description");

                            // 获取空闲内存块
                            StringBuilder sb = new StringBuilder("parent_id = '");
                            // Single quotes in the parent ID are doubled because the ID is spliced
                            // into a SQL string literal; for example, a'b becomes 'a''b'.
                            sb.Append(parentId.Replace("'", "''"));
                            sb.Append("' AND");
                            // A block counts as free when its data_id is empty or NULL, which is
                            // the state FreeBlock leaves behind.
                            sb.Append(" (data_id = '' OR data_id IS NULL)");
                            sb.Append(" AND size >= ");
                            // Size is an int, so it is appended unquoted as a number.
                            sb.Append(size.ToString());
                            // Best fit: the smallest free block that is large enough wins, and
                            // ties go to the lowest start_index. With free blocks of sizes 8, 16
                            // and 32 and a request for 10, the block of size 16 is chosen.
                            sb.Append(" ORDER BY size, start_index");
                            sb.Append(" LIMIT 1");
                            MemoryBlockEntity blockEntity = BlockDbContext.SelectOneByWhere(sb.ToString());
                            if (blockEntity == null)
                            {
                                log.Debug("调用内存管理模块追加内存块");
                                // Work on a deep copy so that setting BlockType does not change
                                // the caller's param; the copy still carries DataId, ParentId,
                                // StorageArea, Category, Size and Description to the append call.
                                JToken blockParam = param.DeepClone();
                                // BlockType=Group
                                blockParam["BlockType"] = MemoryBlockTypeEnum.Group;
                                ServerClient.CreateRequest("/Memory/Block/Action/Append", blockParam)
                                    .Success(blockIdObject =>
                                    {
                                        log.Debug("内存管理模块成功追加内存块");
                                        // blockId is read after Request() returns, so it holds the
                                        // new ID only if this callback has run by then; a result
                                        // that is not a string leaves it null.
                                        blockId = blockIdObject as string;
                                    })
                                    .Error(ex =>
                                    {
                                        log.Error(ex, "内存管理模块未能成功追加内存块");
                                    })
                                    .Request();
                            }
                            else
                            {
                                // An exact size match means the whole free block is handed out as
                                // is, with no call to the memory module.
                                if (size == blockEntity.Size)
                                {
                                    blockId = blockEntity.Id;
                                }
                                else
                                {
                                    log.Debug("调用内存管理模块2切出内存块");
                                    JToken map = new JObject();
                                    map["BlockId"] = blockEntity.Id;
                                    // The cut starts at the free block's own start index. In the
                                    // size 16 example with a request for 10, the piece begins at
                                    // the block's start and has size 10.
                                    map["StartIndex"] = blockEntity.StartIndex;
                                    map["Size"] = size;
                                    ServerClient.CreateRequest("/Memory/Block/Calculation2/CutOut", map)
                                        .Success(blockIdObject =>
                                        {
                                            log.Debug("内存管理模块2成功切出内存块");
                                            blockId = blockIdObject as string;
                                        })
                                        .Error(ex =>
                                        {
                                            log.Error(ex, "内存管理模块2未能成功切出内存块");
                                        })
                                        .Request();
                                }

                                // Covers both a failed CutOut and a CutOut whose result was not a
                                // string. The mapper updates below run only for blocks found by
                                // the query, not for the append path above.
                                if (string.IsNullOrEmpty(blockId))
                                {
                                    log.Error("无法获取空闲内存块的ID");
                                }
                                else
                                {
                                    // Writing the data ID marks the block as taken, so later
                                    // free-block queries no longer match it.
                                    Block2Mapper.UpdateDataId(blockId, dataId);
                                    Block2Mapper.UpdateBlock(blockId, storageArea, category, description);
                                }
                            }
                        }
                    }
                }
            }

            // Logged on every path, including failures.
            log.Debug("分配完成");
            return blockId;
        }

        /// <summary>
        /// 分配内存块
        /// </summary>
        /// <param name="param">被分配的内存块的数据ID，父项ID，用途，类别，起始地址，容量，描述</param>
        /// <returns>内存块的ID</returns>
        public string MallocBlock(JToken param)
        {
            log.Debug("分配内存块...");
            string blockId = null;
            if (param == null)
            {
                log.Error("无法获取分配内存块的参数");
            }
            else
            {
                // 获取被分配的内存块的数据ID
                string dataId = param.Value<string>("DataId");
                if (string.IsNullOrEmpty(dataId))
                {
                    log.Error("被分配的内存块的数据ID不允许为空");
                }
                else
                {
                    // 获取被分配的内存块的父项ID
                    string parentId = param.Value<string>("ParentId");
                    if (string.IsNullOrEmpty(parentId))
                    {
                        log.Error("被分配的内存块的父项ID不允许为空");
                    }
                    else
                    {
                        // 获取被分配的内存块的存储区域
                        string storageArea = param.Value<string>("StorageArea");

                        // 获取被分配的内存块的类别
                        string category = param.Value<string>("Category");

                        // 获取被分配的内存块的起始地址
                        int startIndex = param.Value<int>("StartIndex");
                        // A missing StartIndex reads as 0 and passes this check.
                        if (startIndex < 0)
                        {
                            log.Error("被分组的内存块的起始地址[{0}]不允许小于0", startIndex);
                        }
                        else
                        {
                            // 获取被分配的内存块的容量
                            int size = param.Value<int>("Size");
                            if (size < 1)
                            {
                                log.Error("被分配的内存块的容量[{0}]不允许小于1", size);
                            }
                            else
                            {
                                // 获取被分配的内存块的描述
                                string description = param.Value<string>("Description");

                                // 获取空闲内存块
                                int endIndex = startIndex + size;
                                StringBuilder sb = new StringBuilder("parent_id = '");
                                sb.Append(parentId.Replace("'", "''"));
                                sb.Append("' AND");
                                sb.Append(" (data_id = '' OR data_id IS NULL)");
                                sb.Append(" AND start_index <= ");
                                sb.Append(startIndex.ToString());
                                // The free block must contain the whole requested range. A block
                                // starting at 16 with size 32 covers 16 to 48 and so contains 20
                                // to 30. A block starting at 24 would fail the start_index test.
                                sb.Append(" AND (start_index + size) >= ");
                                sb.Append(endIndex.ToString());
                                // Among the blocks that contain the range, the smallest one wins,
                                // so a large block is not split when a tighter one fits.
                                sb.Append(" ORDER BY size, start_index");
                                sb.Append(" LIMIT 1");
                                MemoryBlockEntity blockEntity = BlockDbContext.SelectOneByWhere(sb.ToString());
                                if (blockEntity == null)
                                {
                                    // With no free block covering the range, allocation falls back
                                    // to best fit by size alone. AllocBlock validates again,
                                    // ignores StartIndex and applies its own data ID and attribute
                                    // updates. The updates below are therefore skipped on this
                                    // path.
                                    blockId = AllocBlock(param);
                                }
                                else
                                {
                                    // Reuse without cutting only when the block's start and size
                                    // both equal the request. A block that contains the range but
                                    // has a different start must still be cut.
                                    if (startIndex == blockEntity.StartIndex && size == blockEntity.Size)
                                    {
                                        blockId = blockEntity.Id;
                                    }
                                    else
                                    {
                                        log.Debug("调用内存管理模块2切出内存块");
                                        JToken map = new JObject();
                                        map["BlockId"] = blockEntity.Id;
                                        // Unlike AllocBlock, the cut uses the requested start
                                        // index rather than the block's own start, so the piece
                                        // can sit anywhere inside the free block.
                                        map["StartIndex"] = startIndex;
                                        map["Size"] = size;
                                        ServerClient.CreateRequest("/Memory/Block/Calculation2/CutOut", map)
                                            .Success(blockIdObject =>
                                            {
                                                log.Debug("内存管理模块2成功切出内存块");
                                                blockId = blockIdObject as string;
                                            })
                                            .Error(ex =>
                                            {
                                                log.Error(ex, "内存管理模块2未能成功切出内存块");
                                            })
                                            .Request();
                                    }

                                    // Empty when CutOut failed, returned a value that is not a
                                    // string, or its callback had not set blockId by the time
                                    // Request() returned.
                                    if (string.IsNullOrEmpty(blockId))
                                    {
                                        log.Error("无法获取空闲内存块的ID");
                                    }
                                    else
                                    {
                                        // Same two-step update as in AllocBlock. The data ID
                                        // claims the block, then storage area, category and
                                        // description are set.
                                        Block2Mapper.UpdateDataId(blockId, dataId);
                                        Block2Mapper.UpdateBlock(blockId, storageArea, category, description);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            log.Debug("分配完成");
            return blockId;
        }

        /// <summary>
        /// 释放内存块
        /// </summary>
        /// <param name="param">内存块的ID</param>
        public void FreeBlock(string param)
        {
            log.Debug("释放内存块...");
            // The parameter is the block ID itself. It is used for the primary key lookup and sent
            // unchanged as the body of both module requests.
            if (string.IsNullOrEmpty(param))
            {
                log.Error("无法获取需要释放的内存块的ID");
            }
            else
            {
                // The local row is read only to check the block type before anything is changed.
                MemoryBlockEntity blockEntity = BlockDbContext.SelectByPrimaryKey(param);
                if (blockEntity == null)
                {
                    log.Error("无法获取ID为“{0}”的内存块", param);
                }
                else
                {
                    string blockType = blockEntity.BlockType;
                    // A block with no type is refused instead of being treated as freeable.
                    if (string.IsNullOrEmpty(blockType))
                    {
                        log.Error("无法获取内存块[{0}]的内存块类型", param);
                    }
                    else if (blockType == MemoryBlockTypeEnum.Variable)
                    {
                        log.Error("内存变量[{0}]无法释放内存", param);
                    }
                    else
                    {
                        log.Debug("调用内存管理模块清空内存块");
                        // The remote clear is requested first. Its failure is only logged, and the
                        // steps below still run.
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

                        // A null data ID makes the block match the free-block filter used by
                        // AllocBlock and MallocBlock again.
                        Block2Mapper.UpdateDataId(param, null);

                        log.Debug("调用内存管理模块2处理内存块被释放事件");
                        // The release event is sent after the data ID has been cleared, so the row
                        // already looks free when the event goes out. A failure here is only
                        // logged.
                        ServerClient.CreateRequest("/Memory/Block/Event2/Released", param)
                            .Success(_ =>
                            {
                                log.Debug("内存管理模块2成功处理内存块被释放事件");
                            })
                            .Error(ex =>
                            {
                                log.Error(ex, "内存管理模块2未能成功处理内存块被释放事件");
                            })
                            .Request();
                    }
                }
            }

            // Logged on every path, including rejected or unknown IDs.
            log.Debug("释放完成");
        }
    }
}
