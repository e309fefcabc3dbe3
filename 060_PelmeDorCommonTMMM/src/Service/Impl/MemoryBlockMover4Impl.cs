/*
 * Moves a memory block further down within its parent by appending free space after it, for the
 * case where the shift is no larger than the block's own size. The block must be its parent's last
 * child, with no next sibling. IsMovable only checks whether a move is possible and changes
 * nothing. TryMove runs its own checks and then calls MoveDown, while Move calls MoveDown directly
 * and ignores the result. MoveDown reads the block and its parent through BlockDbContext, then
 * sends two ServerClient requests in order: one appends a free block to the parent, and the other
 * moves the block down.
 */
using System;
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
    /// 下追加内存块的实现类。
    /// </summary>
    [AppService(Name = "MemoryBlockMover4")]
    public class MemoryBlockMover4Impl : IMemoryBlockMover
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
        /// Reports whether the block in param can move down. The answer is true only when the block
        /// exists, the requested StartIndex is past its current start, the shift is at most Size,
        /// and NextId is empty. For example, a block at 10 with Size 4 accepts targets 11 to 14 and
        /// rejects 15, because the shift of 5 is larger than 4. Rejections are logged at Debug
        /// level and nothing is written. MoveDown also checks the parent, DataId and the parent's
        /// LastId, and this method does not.
        /// </summary>
        public bool IsMovable(JToken param)
        {
            log.Debug("检查内存块是否可以下追加...");
            bool isMovable = false;
            // A null param, a missing BlockId or a block not found all leave isMovable false and
            // fall through to the final log.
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
                        // startIndex is greater than StartIndex on this branch, so the shift is at
                        // least 1.
                        int indexOffset = startIndex - block.StartIndex;
                        // A shift equal to Size is allowed, so only shifts of 1 through Size pass
                        // this test.
                        if (indexOffset > block.Size)
                        {
                            log.Debug("内存块[{0}]的移动量[{1}]大于当前的容量[{2}]", id, indexOffset, block.Size);
                        }
                        else
                        {
                            //检查下一个兄弟的内存块的ID
                            string nextId = block.NextId;
                            // A block that still has a next sibling is rejected, because the free
                            // space is appended at the end of the parent.
                            if (!string.IsNullOrEmpty(nextId))
                            {
                                log.Debug("需要移动的内存块[{0}]的下一个兄弟内存块ID不为空", id);
                            }
                            else
                            {
                                // This is the only line that sets a true result.
                                isMovable = true;
                            }
                        }
                    }
                }
            }
            log.Debug("检查完成");
            return isMovable;
        }

        /// <summary>
        /// Runs the same feasibility checks as IsMovable and then calls Move. It returns true only
        /// when Move reports that the block moved down.
        /// </summary>
        public bool TryMove(JToken param)
        {
            log.Debug("尝试下追加内存块...");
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
                    //目标起始位置
                    int startIndex = param.Value<int>("StartIndex");
                    // TryMove rejects a negative target before any database lookup, and IsMovable
                    // has no such test.
                    if (startIndex < 0)
                    {
                        log.Error("内存块的移动目标起始地址[{0}]不允许小于0", startIndex);
                    }
                    else
                    {
                        //查询内存块信息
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
                            // startIndex is greater than the current start here, so the offset
                            // is always positive.
                            int indexOffset = startIndex - block.StartIndex;
                            if (indexOffset > block.Size)
                            {
                                log.Debug("内存块[{0}]的移动量[{1}]大于当前的容量[{2}]", id, indexOffset, block.Size);
                            }
                            else
                            {
                                //检查下一个兄弟的内存块的ID
                                string nextId = block.NextId;
                                if (!string.IsNullOrEmpty(nextId))
                                {
                                    log.Debug("需要移动的内存块[{0}]的下一个兄弟内存块ID不为空", id);
                                }
                                else
                                {
                                    // MoveDown reads the block again and repeats these checks
                                    // along with the parent checks. The result is true only if
                                    // both of its server requests succeed.
                                    isMoved = MoveDown(param);
                                }
                            }
                        }
                    }
                }
            }
            log.Debug("尝试下追加完成");
            return isMoved;
        }

        /// <summary>
        /// Runs the move without a prior check and discards the result, so any failure shows up
        /// only in the log.
        /// </summary>
        public void Move(JToken param)
        {
            MoveDown(param);
        }

        /// <summary>
        /// 下追加内存块并返回是否成功
        /// </summary>
        private bool MoveDown(JToken param)
        {
            // Each precondition failure here is logged at Error level instead of Debug as in the
            // check methods, because reaching MoveDown means a move was actually requested.
            log.Debug("下追加内存块...");
            bool moved = false;

            if (param == null)
            {
                log.Error("无法获取下追加内存块的参数");
            }
            else
            {
                //需要处理的内存块的ID
                string id = param.Value<string>("BlockId");
                if (string.IsNullOrEmpty(id))
                {
                    log.Error("无法获取需要下追加的内存块的ID");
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
                        log.Error("需要下追加的内存块[{0}]的目标起始地址[{1}]不能小于等于当前的起始地址[{2}]",
                            id, startIndex, block.StartIndex);
                    }
                    else
                    {
                        // The shift becomes the Size of the free block appended below. A block at
                        // 10 moved to 13 gives a shift of 3, so a 3-unit free block is requested.
                        int indexOffset = startIndex - block.StartIndex;
                        if (indexOffset > block.Size)
                        {
                            log.Error("需要下追加的内存块[{0}]的移动量[{1}]超过了容量[{2}]",
                                id, indexOffset, block.Size);
                        }
                        else
                        {
                            //父内存块的ID
                            string parentId = block.ParentId;
                            // A block with no ParentId cannot be moved, because the free space is
                            // added to the parent.
                            if (string.IsNullOrEmpty(parentId))
                            {
                                log.Error("无法获取需要下追加的内存块[{0}]的父项ID", id);
                            }
                            else
                            {
                                //数据的ID
                                string dataId = block.DataId;
                                // A block with an empty DataId counts as free, and free blocks are
                                // not moved by this mover.
                                if (string.IsNullOrEmpty(dataId))
                                {
                                    log.Error("需要下追加的内存块[{0}]不能是空闲内存块", id);
                                }
                                else
                                {
                                    //检查下一个兄弟的内存块的ID
                                    string nextId = block.NextId;
                                    if (!string.IsNullOrEmpty(nextId))
                                    {
                                        log.Error("需要下追加的内存块[{0}]的下一个兄弟内存块ID不为空", id);
                                    }
                                    else
                                    {
                                        //查询父内存块
                                        MemoryBlockEntity parentBlock = BlockDbContext.SelectByPrimaryKey(parentId);
                                        // The parent is looked up only after all the block-level
                                        // checks pass, so invalid input costs a single query.
                                        if (parentBlock == null)
                                        {
                                            log.Error("无法获取ID为“{0}”的父项内存块", parentId);
                                        }
                                        else
                                        {
                                            string firstId = parentBlock.FirstId;
                                            // An empty FirstId means the parent records no
                                            // children, so the block cannot be one of them.
                                            if (string.IsNullOrEmpty(firstId))
                                            {
                                                log.Error("无法获取父内存块[{0}]的第一个子内存块ID", parentId);
                                            }
                                            else
                                            {
                                                string lastId = parentBlock.LastId;
                                                // The block must be the parent's recorded last
                                                // child. This agrees with the NextId check and makes
                                                // sure the appended space lands directly after it.
                                                if (string.IsNullOrEmpty(lastId))
                                                {
                                                    log.Error("无法获取父内存块[{0}]的最后一个子内存块ID", parentId);
                                                }
                                                else if (lastId != id)
                                                {
                                                    log.Error("需要下追加的内存块[{0}]不是父内存块[{1}]的最后一个子内存块", id, parentId);
                                                }
                                                else
                                                {
                                                    //调用内存管理模块为当前页框添加一个空闲内存块
                                                    log.Debug("调用内存管理模块追加空闲内存块");
                                                    // Stays null unless the Success callback below sets
                                                    // it before the check that follows Request.
                                                    string freeId = null;
                                                    // Builds the append request: a block of type Group
                                                    // and Size equal to the shift, placed under the same
                                                    // parent.
                                                    JToken appendParam = new JObject();
                                                    appendParam["ParentId"] = parentId;
                                                    appendParam["BlockType"] = MemoryBlockTypeEnum.Group;
                                                    appendParam["Size"] = indexOffset;
                                                    ServerClient.CreateRequest("/Memory/Block/Action/Append", appendParam)
                                                        .Success((freeIdObject) =>
                                                        {
                                                            log.Debug("内存管理模块成功追加空闲内存块");
                                                            //缓存空闲内存快的ID
                                                            freeId = freeIdObject as string;
                                                        })
                                                        .Error((ex) =>
                                                        {
                                                            log.Error(ex, "内存管理模块未能成功追加空闲内存块");
                                                        })
                                                        .Request();
                                                    // A failed or empty append result ends the move
                                                    // here, so the Down request is never sent without
                                                    // new free space.
                                                    if (string.IsNullOrEmpty(freeId))
                                                    {
                                                        log.Error("无法获取获取新追加的空闲内存块的ID");
                                                    }
                                                    else
                                                    {
                                                        //调用内存管理模块完成下移操作
                                                        log.Debug("调用内存管理模块下移内存块");
                                                        // The Down request takes only the block ID as its
                                                        // payload. The target address is not sent, so the
                                                        // server has to work out the new position itself.
                                                        ServerClient.CreateRequest("/Memory/Block/Calculation2/Down", id)
                                                            .Success((_) =>
                                                            {
                                                                log.Debug("内存管理模块成功下移内存块");
                                                                // moved becomes true only if this callback runs. If
                                                                // the request fails, moved stays false and the
                                                                // appended free block is left in place.
                                                                moved = true;
                                                            })
                                                            .Error((ex) =>
                                                            {
                                                                log.Error(ex, "内存管理模块未能成功下移内存块");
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
                }
            }
            // Every path, whether it succeeds or fails, ends here with a single log entry and
            // returns moved.
            log.Debug("下追加完成");
            return moved;
        }
    }
}
