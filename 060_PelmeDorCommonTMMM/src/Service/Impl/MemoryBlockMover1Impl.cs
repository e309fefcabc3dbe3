/*
 * Moves a data-holding memory block to a lower start address by taking space from the free sibling
 * directly before it. IsMovable and TryMove check the request parameters (BlockId, StartIndex)
 * against the stored blocks and report a bool. TryMove and Move both end in the private MoveUp,
 * which repeats the checks. MoveUp first cuts the needed span out of the free previous block when
 * that block does not already start at the target, then issues the Calculation2/Up request. A
 * failed check makes each method log the reason and return false or do nothing.
 */
using System;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using PelmeDor.Common.TMMM.Dao;
using Newtonsoft.Json.Linq;
using NLog;
using PelmeDor.Common.TMMM.Entity;

namespace PelmeDor.Common.TMMM.Service.Impl
{
    /// <summary>
    /// 内存块移动服务模块相邻地址策略内存块移动服务实现
    /// </summary>
    [AppService(Name = "MemoryBlockMover1")]
    public class MemoryBlockMover1Impl : IMemoryBlockMover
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
        /// 检查一个内存块是否可以移动
        /// </summary>
        /// <param name="param">移动参数</param>
        /// <returns>是否可以移动</returns>
        public bool IsMovable(JToken param)
        {
            log.Debug("检查内存块是否可以上移...");

            bool isMovable = false;

            // Each failed check jumps to done with isMovable still false, so the result is true
            // only when every check below passes.
            if (null == param)
            {
                log.Error("无法获取检查内存块是否可以移动的参数");
                goto done;
            }

            string blockId = param.Value<string>("BlockId");
            if (string.IsNullOrEmpty(blockId))
            {
                log.Error("无法获取检查是否可以移动的内存块的ID");
                goto done;
            }

            // Value<int> yields 0 when StartIndex is missing, so a missing target passes this
            // range check and is then judged against the block's current start.
            int startIndex = param.Value<int>("StartIndex");
            if (startIndex < 0)
            {
                log.Error("内存块的移动目标地址[{0}]不能小于0", startIndex);
                goto done;
            }

            MemoryBlockEntity movingBlock = BlockDbContext.SelectByPrimaryKey(blockId);
            if (null == movingBlock)
            {
                log.Error("无法获取ID为“{0}”的内存块", blockId);
                goto done;
            }

            // Only upward moves count: the target must be strictly below the current start.
            if (startIndex >= movingBlock.StartIndex)
            {
                log.Debug("内存块[{0}]的移动目标地址[{1}]大于等于当前的起始地址[{2}]", blockId, startIndex, movingBlock.StartIndex);
                goto done;
            }

            // size is the shift distance. For a block at 10 with Size 8, moving to 6 gives 4,
            // which is allowed because 4 ≤ 8; moving to 1 gives 9 and is refused.
            int size = movingBlock.StartIndex - startIndex;
            if (size > movingBlock.Size)
            {
                log.Debug("内存块[{0}]的移动量[{1}]大于当前的容量[{2}]", blockId, size, movingBlock.Size);
                goto done;
            }

            string prevId = movingBlock.PrevId;
            // A block without a previous sibling has no space before it to move into, so it is
            // reported as not movable.
            if (string.IsNullOrEmpty(prevId))
            {
                log.Error("无法获取内存块[{0}]的上一个兄弟内存块ID", blockId);
                goto done;
            }

            MemoryBlockEntity prevBlock = BlockDbContext.SelectByPrimaryKey(prevId);
            if (null == prevBlock)
            {
                log.Error("无法获取ID为“{0}”的上一个兄弟内存块", prevId);
                goto done;
            }

            string dataId = prevBlock.DataId;
            // The previous sibling must be free (empty DataId) to supply the space.
            if (!string.IsNullOrEmpty(dataId))
            {
                log.Debug("上一个兄弟内存块[{0}]不是空闲内存块", prevId);
                goto done;
            }

            // Here the free sibling must be at least as large as the shift distance; with a shift
            // of 4, a free block of Size 3 is refused.
            if (prevBlock.Size < size)
            {
                log.Debug("空闲内存块[{0}]的容量[{1}]小于移动量[{2}]", prevId, prevBlock.Size, size);
                goto done;
            }

            isMovable = true;

        done:
            log.Debug("检查完成");

            return isMovable;
        }

        /// <summary>
        /// 尝试移动一个内存块
        /// </summary>
        /// <param name="param">移动参数</param>
        /// <returns>是否移动成功</returns>
        public bool TryMove(JToken param)
        {
            log.Debug("尝试上移内存块...");

            bool isMoved = false;

            if (null == param)
            {
                log.Error("无法获取移动内存块的参数");
                goto done;
            }

            string blockId = param.Value<string>("BlockId");
            if (string.IsNullOrEmpty(blockId))
            {
                log.Error("无法获取需要移动的内存块的ID");
                goto done;
            }

            // The same parameter checks as in IsMovable run again, because TryMove is called on
            // its own and cannot rely on an earlier IsMovable result.
            int startIndex = param.Value<int>("StartIndex");
            if (startIndex < 0)
            {
                log.Error("内存块的移动目标起始地址[{0}]不允许小于0", startIndex);
                goto done;
            }

            MemoryBlockEntity movingBlock = BlockDbContext.SelectByPrimaryKey(blockId);
            if (null == movingBlock)
            {
                log.Error("无法获取ID为“{0}”的内存块", blockId);
                goto done;
            }

            if (startIndex >= movingBlock.StartIndex)
            {
                log.Debug("需要移动的内存块[{0}]的目标起始地址[{1}]大于等于当前的起始地址[{2}]", blockId, startIndex, movingBlock.StartIndex);
                goto done;
            }

            int size = movingBlock.StartIndex - startIndex;
            if (size > movingBlock.Size)
            {
                log.Debug("需要移动的内存块[{0}]的移动量[{1}]超过了容量[{2}]", blockId, size, movingBlock.Size);
                goto done;
            }

            string prevId = movingBlock.PrevId;
            if (string.IsNullOrEmpty(prevId))
            {
                log.Error("无法获取需要移动的内存块[{0}]的上一个兄弟内存块ID", blockId);
                goto done;
            }

            MemoryBlockEntity prevBlock = BlockDbContext.SelectByPrimaryKey(prevId);
            if (null == prevBlock)
            {
                log.Error("无法获取ID为“{0}”的上一个兄弟内存块", prevId);
                goto done;
            }

            string dataId = prevBlock.DataId;
            if (!string.IsNullOrEmpty(dataId))
            {
                log.Debug("上一个兄弟内存块[{0}]不是空闲内存块", prevId);
                goto done;
            }

            int prevStartIndex = prevBlock.StartIndex;

            // TryMove tests the free sibling by its start rather than its size: the start must not
            // lie above the target. For example, a free block starting at 2 can supply target 6,
            // and one starting at 7 cannot.
            if (prevStartIndex > startIndex)
            {
                log.Debug("空闲内存块[{0}]的容量不足", prevId);
                goto done;
            }

            // isMoved is true only when Move reports that the block moved up.
            isMoved = MoveUp(param);

        done:
            log.Debug("尝试上移完成");

            return isMoved;
        }

        /// <summary>
        /// 移动一个内存块
        /// </summary>
        /// <param name="param">移动参数</param>
        public void Move(JToken param)
        {
            // The bool from MoveUp is dropped here; TryMove is the entry point that returns it.
            MoveUp(param);
        }

        /// <summary>
        /// 上移内存块并返回是否成功
        /// </summary>
        private bool MoveUp(JToken param)
        {
            log.Debug("上移内存块...");
            // moved becomes true only inside the Success callback of the Up request, and every
            // earlier exit leaves it false.
            bool moved = false;

            if (null == param)
            {
                log.Error("无法获取上移内存块的参数");
                goto done;
            }

            string blockId = param.Value<string>("BlockId");
            if (string.IsNullOrEmpty(blockId))
            {
                log.Error("无法获取需要上移的内存块的ID");
                goto done;
            }

            int startIndex = param.Value<int>("StartIndex");
            if (startIndex < 0)
            {
                log.Error("上移的内存块的目标起始地址[{0}]不允许小于0", startIndex);
                goto done;
            }

            MemoryBlockEntity movingBlock = BlockDbContext.SelectByPrimaryKey(blockId);
            if (null == movingBlock)
            {
                log.Error("无法获取ID为“{0}”的内存块", blockId);
                goto done;
            }

            if (startIndex >= movingBlock.StartIndex)
            {
                log.Error("需要上移的内存块[{0}]的目标起始地址[{1}]不能大于等于当前的起始地址[{2}]", blockId, startIndex, movingBlock.StartIndex);
                goto done;
            }

            int size = movingBlock.StartIndex - startIndex;
            if (size > movingBlock.Size)
            {
                log.Error("需要上移的内存块[{0}]的移动量[{1}]超过了容量[{2}]", blockId, size, movingBlock.Size);
                goto done;
            }

            // The block must have a parent, and its previous sibling must share that parent, so
            // the move stays within one parent's child list.
            string parentId = movingBlock.ParentId;
            if (string.IsNullOrEmpty(parentId))
            {
                log.Error("无法获取需要上移的内存块[{0}]的父项ID", blockId);
                goto done;
            }

            string dataId = movingBlock.DataId;
            // Only a block that holds data is moved; a free block is rejected.
            if (string.IsNullOrEmpty(dataId))
            {
                log.Error("空闲内存块[{0}]不能被移动", blockId);
                goto done;
            }

            MemoryBlockEntity parentBlock = BlockDbContext.SelectByPrimaryKey(parentId);
            if (null == parentBlock)
            {
                log.Error("无法获取ID为“{0}”的父项块", parentId);
                goto done;
            }

            // The parent must record both a first and a last child id, or the move stops.
            string firstChildId = parentBlock.FirstId;
            if (string.IsNullOrEmpty(firstChildId))
            {
                log.Error("无法获取父内存块[{0}]的第一个子内存块ID", parentId);
                goto done;
            }

            string lastChildId = parentBlock.LastId;
            if (string.IsNullOrEmpty(lastChildId))
            {
                log.Error("无法获取父内存块[{0}]的最后一个子内存块ID", parentId);
                goto done;
            }

            string prevId = movingBlock.PrevId;
            if (string.IsNullOrEmpty(prevId))
            {
                log.Error("无法获取需要上移的内存块[{0}]的上一个兄弟内存块ID", blockId);
                goto done;
            }

            MemoryBlockEntity prevBlock = BlockDbContext.SelectByPrimaryKey(prevId);
            if (null == prevBlock)
            {
                log.Error("无法获取ID为“{0}”的上一个兄弟内存块", prevId);
                goto done;
            }

            string prevParentId = prevBlock.ParentId;
            if (string.IsNullOrEmpty(prevParentId))
            {
                log.Error("无法获取上一个兄弟内存块[{0}]的父项ID", prevId);
                goto done;
            }

            if (parentId != prevParentId)
            {
                log.Error("逻辑错误：需要上移的内存块[{0}]的父项ID[{1}]不等于上一个兄弟内存块[{2}]的父项ID[{3}]", param, parentId, prevId, prevParentId);
                goto done;
            }

            string prevDataId = prevBlock.DataId;
            if (!string.IsNullOrEmpty(prevDataId))
            {
                log.Debug("上一个兄弟内存块[{0}]不是空闲内存块", prevId);
                goto done;
            }

            int prevStartIndex = prevBlock.StartIndex;

            // A free block starting above the target cannot cover the gap between the target and
            // the moving block's start.
            if (prevStartIndex > startIndex)
            {
                log.Debug("空闲内存块[{0}]的容量不足", prevId);
                goto done;
            }

            // When the free block starts below the target, the span from startIndex of length size
            // is cut out of it first. For example, with a free block at 2, target 6 and shift 4,
            // the cut covers 6 to 9, the span the block shifts into. When the free block starts
            // exactly at the target, no cut is made and the Up request follows directly.
            if (prevStartIndex < startIndex)
            {
                log.Debug("调用内存管理模块切出内存块");

                string cutoutId = null;

                JToken cutoutParam = new JObject();
                cutoutParam["BlockId"] = prevId;
                cutoutParam["StartIndex"] = startIndex;
                cutoutParam["Size"] = size;

                ServerClient.CreateRequest("/Memory/Block/Calculation2/CutOut", cutoutParam)
                .Success(cutoutIdObject =>
                {
                    log.Debug("内存管理模块成功切出内存块");
                    // A reply that is not a string leaves cutoutId null.
                    cutoutId = cutoutIdObject as string;
                })
                .Error(ex =>
                {
                    log.Error(ex, "内存管理模块未能成功切出内存块");
                })
                .Request();

                // The move stops if no cut-out id was obtained, whether because of an error or an
                // empty result.
                if (string.IsNullOrEmpty(cutoutId))
                {
                    log.Error("无法获取切出的内存块的ID");
                    goto done;
                }
            }

            log.Debug("调用内存管理模块上移内存块");

            // Only the block id is sent, and the outcome of this request alone decides the return
            // value.
            ServerClient.CreateRequest("/Memory/Block/Calculation2/Up", blockId)
            .Success(_ =>
            {
                log.Debug("内存管理模块成功上移内存块");
                moved = true;
            })
            .Error(ex =>
            {
                log.Error(ex, "内存管理模块未能成功上移内存块");
            })
            .Request();

        done:
            log.Debug("上移完成");
            return moved;
        }
    }
}
