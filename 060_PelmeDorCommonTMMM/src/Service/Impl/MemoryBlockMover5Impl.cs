/*
 * Moves a memory block further down within its parent by swapping it with free space, for the case
 * where the shift is larger than the block's size so the old and new ranges do not overlap.
 * IsMovable, TryMove and MoveDown each run the same chain of checks on the block, its parent and
 * the parent's used size. Each then queries the database for the smallest free sibling that covers
 * the target range. MoveDown then uses that free block as it is if it fits exactly, or asks the
 * memory service to cut a matching piece out of it. It finishes by sending an Exchange request
 * that swaps the block with that piece. Move calls MoveDown and discards the result.
 */
using System;
using System.Text;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.TMMM.Dao;
using PelmeDor.Common.TMMM.Entity;
using NLog;

namespace PelmeDor.Common.TMMM.Service.Impl
{
    /// <summary>
    /// 下交换内存块的实现类。
    /// </summary>
    [AppService(Name = "MemoryBlockMover5")]
    public class MemoryBlockMover5Impl : IMemoryBlockMover
    {
        /// <summary>
        /// 日志工具。
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 详情服务通讯组件对象。
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;
        /// <summary>
        /// 内存块的数据库操作对象。
        /// </summary>
        [AppResource("MemoryBlockDbContext")]
        public MemoryBlockDbContext BlockDbContext;

        /// <summary>
        /// Reports whether a swap-down is possible, with no writes. The block must exist, the
        /// target must be past its start, the shift must be larger than Size, a parent must exist,
        /// the target range must end before the parent's UsedSize, and a suitable free block must
        /// be found. NextId is not checked here, which differs from the append mover.
        /// </summary>
        public bool IsMovable(JToken param)
        {
            log.Debug("检查内存块是否可以下交换...");
            bool isMovable = false;
            if (param == null)
            {
                log.Error("无法获取检查内存块是否移动的参数");
            }
            else
            {
                //内存块的ID
                string id = param.Value<string>("BlockId");
                if (string.IsNullOrEmpty(id))
                {
                    log.Error("无法获取检查是否可移动的内存块的ID");
                }
                else
                {
                    //目标地址
                    int startIndex = param.Value<int>("StartIndex");
                    //查询内存块
                    MemoryBlockEntity block = BlockDbContext.SelectByPrimaryKey(id);
                    if (block == null)
                    {
                        log.Error("无法获取ID为“{0}”的内存块", id);
                    }
                    else if (startIndex <= block.StartIndex)
                    {
                        log.Debug("内存块[{0}]移动的目标地址[{1}]小于等于当前的起始地址[{2}]",
                            id, startIndex, block.StartIndex);
                    }
                    else
                    {
                        int indexOffset = startIndex - block.StartIndex;
                        // A shift of Size or less would overlap the block's current range, so it
                        // is rejected. For example, a block at 10 with Size 4 needs a target of 15
                        // or more.
                        if (indexOffset <= block.Size)
                        {
                            log.Debug("内存块[{0}]的移动量[{1}]小于等于当前的容量[{2}]", id, indexOffset, block.Size);
                        }
                        else
                        {
                            //获取父内存块ID
                            string parentId = block.ParentId;
                            if (string.IsNullOrEmpty(parentId))
                            {
                                log.Error("无法获取需要下交换的内存块[{0}]的父项ID", id);
                            }
                            else
                            {
                                // The parent is read after the shift check. It is needed both for
                                // UsedSize and to limit the free-block search to siblings.
                                MemoryBlockEntity parentBlock = BlockDbContext.SelectByPrimaryKey(parentId);
                                //查询父内存块
                                if (parentBlock == null)
                                {
                                    log.Error("无法获取ID为“{0}”的父项内存块", parentId);
                                }
                                else
                                {
                                    // The first address after the moved block. A Size-4 block
                                    // moved to 20 gives 24.
                                    int targetEndIndex = startIndex + block.Size;
                                    // The comparison is strict, so a target range that would end
                                    // exactly at UsedSize is also rejected. With UsedSize 30, a
                                    // Size-4 block can move to 25 at most, giving an end of 29.
                                    if (targetEndIndex >= parentBlock.UsedSize)
                                    {
                                        log.Debug("需要下交换的内存块[{0}]的目标终止地址[{1}]大于等于父内存块[{2}]已使用的容量[{3}]",
                                            id, targetEndIndex, parentId, parentBlock.UsedSize);
                                    }
                                    else
                                    {
                                        // The first address after the block's current range. The
                                        // free block must start at or after it, so it never
                                        // overlaps the block. Start 10 with Size 4 gives 14.
                                        int exBeginIndex = block.StartIndex + block.Size;
                                        StringBuilder whereSb = new StringBuilder("parent_id = '");
                                        // The parent ID is placed inside a quoted SQL literal, and
                                        // any single quote in it is doubled so it stays part of
                                        // the value.
                                        whereSb.Append(parentId.Replace("'", "''"));
                                        // A sibling with a null or empty data_id counts as free
                                        // space.
                                        whereSb.Append("' AND (data_id = '' OR data_id IS NULL)");
                                        // Limits the free block's start to the range from
                                        // exBeginIndex to the target start. With the example
                                        // values, that means starts from 14 to 20.
                                        whereSb.Append(" AND start_index >= ");
                                        whereSb.Append(exBeginIndex.ToString());
                                        whereSb.Append(" AND  start_index <= ");
                                        whereSb.Append(startIndex.ToString());
                                        // The free block must reach at least targetEndIndex, so it
                                        // covers the whole target range. A free block at 16 with
                                        // size 10 ends at 26 and qualifies for a target range of
                                        // 20 to 24.
                                        whereSb.Append(" AND (start_index + size) >= ");
                                        whereSb.Append(targetEndIndex.ToString());
                                        // Takes the smallest matching free block, and among equal
                                        // sizes the one with the lowest start.
                                        whereSb.Append(" ORDER BY size, start_index LIMIT 1");
                                        //查询可用的空闲内存块
                                        MemoryBlockEntity freeBlock = BlockDbContext.SelectOneByWhere(whereSb.ToString());
                                        // If no free block covers the target, the swap is not
                                        // possible and false is returned.
                                        if (freeBlock == null)
                                        {
                                            log.Debug("没有可用的空闲内存块");
                                        }
                                        else
                                        {
                                            isMovable = true;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            log.Debug("检查完成");
            return isMovable;
        }

        /// <summary>
        /// Runs the same checks as IsMovable and then calls Move. It returns true only when the
        /// swap request succeeds.
        /// </summary>
        public bool TryMove(JToken param)
        {
            log.Debug("尝试下交换内存块...");
            bool isMoved = false;
            if (param == null)
            {
                log.Error("无法获取移动内存块的参数");
            }
            else
            {
                //用于移动的内存块的ID
                string id = param.Value<string>("BlockId");
                if (string.IsNullOrEmpty(id))
                {
                    log.Error("无法获取需要移动的内存块的ID");
                }
                else
                {
                    //目标位置
                    int startIndex = param.Value<int>("StartIndex");
                    //获取内存块信息
                    MemoryBlockEntity block = BlockDbContext.SelectByPrimaryKey(id);
                    if (block == null)
                    {
                        log.Error("无法获取ID为“{0}”的内存块", id);
                    }
                    else if (startIndex <= block.StartIndex)
                    {
                        log.Debug("内存块[{0}]移动的目标地址[{1}]小于等于当前的起始地址[{2}]",
                            id, startIndex, block.StartIndex);
                    }
                    else
                    {
                        int indexOffset = startIndex - block.StartIndex;
                        // The same rule as in IsMovable: only shifts larger than the block's Size
                        // get past this point.
                        if (indexOffset <= block.Size)
                        {
                            log.Debug("内存块[{0}]的移动量[{1}]大于当前的容量[{2}]", id, indexOffset, block.Size);
                        }
                        else
                        {
                            //获取父内存块ID
                            string parentId = block.ParentId;
                            if (string.IsNullOrEmpty(parentId))
                            {
                                log.Error("无法获取需要下交换的内存块[{0}]的父项ID", id);
                            }
                            else
                            {
                                MemoryBlockEntity parentBlock = BlockDbContext.SelectByPrimaryKey(parentId);
                                //查询父内存块
                                if (parentBlock == null)
                                {
                                    log.Error("无法获取ID为“{0}”的父项内存块", parentId);
                                }
                                else
                                {
                                    int targetEndIndex = startIndex + block.Size;
                                    if (targetEndIndex >= parentBlock.UsedSize)
                                    {
                                        log.Debug("需要下交换的内存块[{0}]的目标终止地址[{1}]大于等于父内存块[{2}]已使用的容量[{3}]",
                                            id, targetEndIndex, parentId, parentBlock.UsedSize);
                                    }
                                    else
                                    {
                                        int exBeginIndex = block.StartIndex + block.Size;
                                        StringBuilder whereSb = new StringBuilder("parent_id = '");
                                        whereSb.Append(parentId.Replace("'", "''"));
                                        whereSb.Append("' AND (data_id = '' OR data_id IS NULL)");
                                        whereSb.Append(" AND start_index >= ");
                                        whereSb.Append(exBeginIndex.ToString());
                                        whereSb.Append(" AND  start_index <= ");
                                        whereSb.Append(startIndex.ToString());
                                        whereSb.Append(" AND (start_index + size) >= ");
                                        whereSb.Append(targetEndIndex.ToString());
                                        whereSb.Append(" ORDER BY size, start_index LIMIT 1");
                                        //查询可用的空闲内存块
                                        MemoryBlockEntity freeBlock = BlockDbContext.SelectOneByWhere(whereSb.ToString());
                                        if (freeBlock == null)
                                        {
                                            log.Debug("没有可用的空闲内存块");
                                        }
                                        else
                                        {
                                            // MoveDown looks up the block, the parent and the free
                                            // block again. Its result is what TryMove returns.
                                            isMoved = MoveDown(param);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            log.Debug("尝试下交换完成");
            return isMoved;
        }

        /// <summary>
        /// Runs the swap without a prior check and discards the result, so any failure shows up
        /// only in the log.
        /// </summary>
        public void Move(JToken param)
        {
            MoveDown(param);
        }

        /// <summary>
        /// 下交换内存块并返回是否成功
        /// </summary>
        private bool MoveDown(JToken param)
        {
            // Checks that fail here are logged at Error level, except when no free block is found,
            // which is logged at Debug level.
            log.Debug("下交换内存块...");
            bool moved = false;

            if (param == null)
            {
                log.Error("无法获取下交换内存块的参数");
            }
            else
            {
                //需要处理的内存块的ID
                string id = param.Value<string>("BlockId");
                if (string.IsNullOrEmpty(id))
                {
                    log.Error("无法获取需要下交换的内存块的ID");
                }
                else
                {
                    //目标起始地址
                    int startIndex = param.Value<int>("StartIndex");
                    //获取内存块信息
                    MemoryBlockEntity block = BlockDbContext.SelectByPrimaryKey(id);
                    if (block == null)
                    {
                        log.Error("无法获取ID为“{0}”的内存块", id);
                    }
                    else if (startIndex <= block.StartIndex)
                    {
                        log.Error("需要下交换的内存块[{0}]的目标起始地址[{1}]不能小于等于当前的起始地址[{2}]",
                            id, startIndex, block.StartIndex);
                    }
                    else
                    {
                        int indexOffset = startIndex - block.StartIndex;
                        // Overlapping shifts are an error here, because an Exchange needs two
                        // separate ranges.
                        if (indexOffset <= block.Size)
                        {
                            log.Error("需要下交换的内存块[{0}]的移动量[{1}]小于等于容量[{2}]",
                                id, indexOffset, block.Size);
                        }
                        else
                        {
                            //获取父内存块ID
                            string parentId = block.ParentId;
                            if (string.IsNullOrEmpty(parentId))
                            {
                                log.Error("无法获取需要下交换的内存块[{0}]的父项ID", id);
                            }
                            else
                            {
                                MemoryBlockEntity parentBlock = BlockDbContext.SelectByPrimaryKey(parentId);
                                //查询父内存块
                                if (parentBlock == null)
                                {
                                    log.Error("无法获取ID为“{0}”的父项内存块", parentId);
                                }
                                else
                                {
                                    int targetEndIndex = startIndex + block.Size;
                                    if (targetEndIndex >= parentBlock.UsedSize)
                                    {
                                        log.Error("需要下交换的内存块[{0}]的目标终止地址[{1}]大于等于父内存块[{2}]已使用的容量[{3}]",
                                            id, targetEndIndex, parentId, parentBlock.UsedSize);
                                    }
                                    else
                                    {
                                        // This builds the same query as IsMovable. If the data has
                                        // not changed in between, it finds the same free block.
                                        int exBeginIndex = block.StartIndex + block.Size;
                                        StringBuilder whereSb = new StringBuilder("parent_id = '");
                                        whereSb.Append(parentId.Replace("'", "''"));
                                        whereSb.Append("' AND (data_id = '' OR data_id IS NULL)");
                                        whereSb.Append(" AND start_index >= ");
                                        whereSb.Append(exBeginIndex.ToString());
                                        whereSb.Append(" AND  start_index <= ");
                                        whereSb.Append(startIndex.ToString());
                                        whereSb.Append(" AND (start_index + size) >= ");
                                        whereSb.Append(targetEndIndex.ToString());
                                        whereSb.Append(" ORDER BY size, start_index LIMIT 1");
                                        //查询可用的空闲内存块
                                        MemoryBlockEntity freeBlock = BlockDbContext.SelectOneByWhere(whereSb.ToString());
                                        if (freeBlock == null)
                                        {
                                            log.Debug("没有可用的空闲内存块");
                                        }
                                        else
                                        {
                                            string freeId = null;
                                            // The free block is used as it is only when it starts
                                            // exactly at the target and has exactly the block's
                                            // Size. Any other match has to be cut down first.
                                            if (freeBlock.StartIndex == startIndex)
                                            {
                                                if (freeBlock.Size == block.Size)
                                                {
                                                    //可以直接使用查询到的内存块
                                                    freeId = freeBlock.Id;
                                                }
                                            }
                                            // freeId is still null either because the free block
                                            // is larger than needed or because it starts before
                                            // the target.
                                            if (freeId == null)
                                            {
                                                //从查询到的内存块中切出符合的内存块
                                                log.Debug("调用内存管理模块切出内存块");
                                                // Asks the memory service to cut a piece of the
                                                // block's Size out of the free block, starting at
                                                // the target address. For a free block at 16 with
                                                // size 10, moving a Size-4 block to 20 cuts out the
                                                // range from 20 to 24.
                                                JToken cutoutParam = new JObject();
                                                cutoutParam["BlockId"] = freeBlock.Id;
                                                cutoutParam["StartIndex"] = startIndex;
                                                cutoutParam["Size"] = block.Size;
                                                ServerClient.CreateRequest("/Memory/Block/Calculation2/CutOut", cutoutParam)
                                                    .Success((cutoutIdObject) =>
                                                    {
                                                        log.Debug("内存管理模块成功切出内存块");
                                                        // If the response is not a string, the cast yields
                                                        // null, and the swap stops at the next check.
                                                        freeId = cutoutIdObject as string;
                                                    })
                                                    .Error((ex) =>
                                                    {
                                                        log.Error(ex, "内存管理模块未能成功切出内存块");
                                                    })
                                                    .Request();
                                            }
                                            // Reached when the cut-out failed or returned no ID,
                                            // in which case no Exchange is sent.
                                            if (string.IsNullOrEmpty(freeId))
                                            {
                                                log.Error("无法获取空闲内存块的ID");
                                            }
                                            else
                                            {
                                                //调用内存管理模块完成下移操作
                                                log.Debug("调用内存管理模块交换内存块");
                                                // The Exchange request names both the block being
                                                // moved and the free block of the same size at the
                                                // target.
                                                JToken exchangeParam = new JObject();
                                                exchangeParam["BlockId"] = id;
                                                exchangeParam["FreeId"] = freeId;
                                                ServerClient.CreateRequest("/Memory/Block/Calculation2/Exchange", exchangeParam)
                                                    .Success((_) =>
                                                    {
                                                        log.Debug("内存管理模块成功交换内存块");
                                                        // moved becomes true only if the Exchange succeeds.
                                                        // If the cut-out worked but the Exchange failed, the
                                                        // cut-out piece is left as it is and false is
                                                        // returned.
                                                        moved = true;
                                                    })
                                                    .Error((ex) =>
                                                    {
                                                        log.Error(ex, "内存管理模块未能成功交换内存块");
                                                    })
                                                    .Request();
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            log.Debug("下交换完成");
            return moved;
        }
    }
}
