/*
 * Moves a group block forward to a target start at or past the end of its parent's used space: it
 * gets a free block of the same size at that target from the remote memory module, then asks the
 * module to exchange the two. IsMovable, TryMove and MoveAppend each re-read the block and its
 * parent through BlockDbContext and apply the same checks, so TryMove validates twice before any
 * request is sent. Remote calls go through ServerClient, and their replies come back in Success
 * callbacks that set local variables, which the code reads right after Request(). Move calls
 * MoveAppend directly and discards its result.
 */
namespace PelmeDor.Common.TMMM.Service.Impl
{
    using NLog;
    using Newtonsoft.Json.Linq;
    using Mimevan.Tools.App.Local;
    using PelmeDor.Common.TMMM.Dao;
    using PelmeDor.Common.TMMM.Entity;
    using PelmeDor.Common.TMMM.Service.Impl;
    using Mimevan.Tools.Bus.Local;
    using Mimevan.Tools.CSS.Local;

    /// <summary>
    /// 表示追加交换内存块模块
    /// </summary>
    [AppService(Name = "MemoryBlockMover6")]
    public class MemoryBlockMover6Impl : IMemoryBlockMover
    {
        /// <summary>
        /// 获取或设置CSS服务客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;
        /// <summary>
        /// 获取或设置内存块数据访问对象
        /// </summary>
        [AppResource("MemoryBlockDbContext")]
        public MemoryBlockDbContext BlockDbContext;
        /// <summary>
        /// 判断指定的内存块是否可以移动
        /// </summary>
        /// <param name="param">要移动的内存块的参数</param>
        /// <returns>如果可以移动则返回true，否则返回false</returns>
        public bool IsMovable(JToken param)
        {
            log.Debug("检查内存块是否可以追加交换...");
            // Stays false on every early exit; only passing every check below sets it to true.
            bool isMovable = false;
            /* 检查参数 */
            if (param == null)
            {
                log.Error("无法获取检查内存块是否移动的参数");
                goto End;
            }
            string blockId = param.Value<string>("BlockId");
            if (string.IsNullOrEmpty(blockId))
            {
                log.Error("无法获取检查是否可移动的内存块的ID");
                goto End;
            }
            // A missing StartIndex reads as 0 through Json.NET's Value<int>, which then fails the
            // next comparison whenever the block starts at 0 or later.
            int startIndex = param.Value<int>("StartIndex");
            /* 检查内存块 */
            MemoryBlockEntity block = BlockDbContext.SelectByPrimaryKey(blockId);
            if (block == null)
            {
                log.Error("无法获取ID为“{0}”的内存块", blockId);
                goto End;
            }
            // A target at or before the current start is a backward or zero move, which this mover
            // rejects.
            if (startIndex <= block.StartIndex)
            {
                log.Debug("内存块[{0}]移动的目标地址[{1}]小于等于当前的起始地址[{2}]", blockId, startIndex, block.StartIndex);
                goto End;
            }
            // The target must lie more than Size past the current start: for a block at 10 with
            // Size 4, a target of 14 gives 4 and is rejected, while 15 gives 5 and passes.
            int totalMoveSize = startIndex - block.StartIndex;
            if (totalMoveSize <= block.Size)
            {
                log.Error("需要下交换的内存块[{0}]的移动量[{1}]小于等于容量[{2}]", blockId, totalMoveSize, block.Size);
                goto End;
            }
            /* 检查父内存块 */
            string parentId = block.ParentId;
            // The parent's UsedSize bounds the target, so a block without a parent cannot be
            // checked and is rejected.
            if (string.IsNullOrEmpty(parentId))
            {
                log.Error("无法获取需要追加交换的内存块[{0}]的父项ID", blockId);
                goto End;
            }
            MemoryBlockEntity pblock = BlockDbContext.SelectByPrimaryKey(parentId);
            if (pblock == null)
            {
                log.Error("无法获取ID为“{0}”的父项内存块", parentId);
                goto End;
            }
            // This mover only handles targets at or past the parent's used end, which is where
            // MoveAppend appends new space.
            if (startIndex < pblock.UsedSize)
            {
                log.Debug("需要追加交换的内存块[{0}]的目标起始地址[{1}]小于父内存块[{2}]已使用的容量[{3}]", blockId, startIndex, parentId, pblock.UsedSize);
                goto End;
            }
            isMovable = true;
            End:
            log.Debug("检查完成");
            return isMovable;
        }
        /// <summary>
        /// 尝试移动指定的内存块
        /// </summary>
        /// <param name="param">要移动的内存块的参数</param>
        /// <returns>如果操作成功则返回true，否则返回false</returns>
        public bool TryMove(JToken param)
        {
            log.Debug("尝试追加交换内存块...");
            // Repeats the IsMovable checks so that a failing case returns false without sending
            // any request, which lets MemoryBlockMoverImpl go on to another mover.
            bool isSuccess = false;
            /* 检查参数 */
            if (param == null)
            {
                log.Error("无法获取移动内存块的参数");
                goto End;
            }
            string blockId = param.Value<string>("BlockId");
            if (string.IsNullOrEmpty(blockId))
            {
                log.Error("无法获取需要移动的内存块的ID");
                goto End;
            }
            int startIndex = param.Value<int>("StartIndex");
            /* 检查内存块 */
            MemoryBlockEntity block = BlockDbContext.SelectByPrimaryKey(blockId);
            if (block == null)
            {
                log.Error("无法获取ID为“{0}”的内存块", blockId);
                goto End;
            }
            if (startIndex <= block.StartIndex)
            {
                log.Debug("内存块[{0}]移动的目标地址[{1}]小于等于当前的起始地址[{2}]", blockId, startIndex, block.StartIndex);
                goto End;
            }
            int totalMoveSize = startIndex - block.StartIndex;
            if (totalMoveSize <= block.Size)
            {
                log.Debug("内存块[{0}]的移动量[{1}]大于当前的容量[{2}]", blockId, totalMoveSize, block.Size);
                goto End;
            }
            /* 检查父内存块 */
            string parentId = block.ParentId;
            if (string.IsNullOrEmpty(parentId))
            {
                log.Error("无法获取需要追加交换的内存块[{0}]的父项ID", blockId);
                goto End;
            }
            MemoryBlockEntity pblock = BlockDbContext.SelectByPrimaryKey(parentId);
            if (pblock == null)
            {
                log.Error("无法获取ID为“{0}”的父项内存块", parentId);
                goto End;
            }
            if (startIndex < pblock.UsedSize)
            {
                log.Debug("需要追加交换的内存块[{0}]的目标起始地址[{1}]小于父内存块[{2}]已使用的容量[{3}]", blockId, startIndex, parentId, pblock.UsedSize);
                goto End;
            }
            // Success is true only when the swap request inside Move succeeds.
            isSuccess = MoveAppend(param);
            goto End;
            End:
            log.Debug("尝试追加交换完成");
            return isSuccess;
        }
        /// <summary>
        /// 移动指定的内存块
        /// </summary>
        /// <param name="param">要移动的内存块的参数</param>
        public void Move(JToken param)
        {
            // MoveAppend applies the same checks itself; its success flag is dropped here.
            MoveAppend(param);
        }
        /// <summary>
        /// 追加交换内存块并返回是否成功
        /// </summary>
        private bool MoveAppend(JToken param)
        {
            log.Debug("追加交换内存块...");
            // Set to true only inside the Success callback of the Exchange request.
            bool moved = false;
            /* 检查参数 */
            if (param == null)
            {
                log.Error("无法获取追加交换内存块的参数");
                goto End;
            }
            string blockId = param.Value<string>("BlockId");
            if (string.IsNullOrEmpty(blockId))
            {
                log.Error("无法获取需要追加交换的内存块的ID");
                goto End;
            }
            int startIndex = param.Value<int>("StartIndex");
            /* 获取被交换的内存块 */
            MemoryBlockEntity block = BlockDbContext.SelectByPrimaryKey(blockId);
            if (block == null)
            {
                log.Error("无法获取ID为“{0}”的内存块", blockId);
                goto End;
            }
            if (startIndex <= block.StartIndex)
            {
                log.Error("需要追加交换的内存块[{0}]的目标起始地址[{1}]小于等于当前的起始地址[{2}]", blockId, startIndex, block.StartIndex);
                goto End;
            }
            int totalMoveSize = startIndex - block.StartIndex;
            if (totalMoveSize <= block.Size)
            {
                log.Error("需要追加交换的内存块[{0}]的移动量[{1}]小于等于容量[{2}]", blockId, totalMoveSize, block.Size);
                goto End;
            }
            string parentId = block.ParentId;
            if (string.IsNullOrEmpty(parentId))
            {
                log.Error("无法获取需要追加交换的内存块[{0}]的父项ID", blockId);
                goto End;
            }
            MemoryBlockEntity pblock = BlockDbContext.SelectByPrimaryKey(parentId);
            if (pblock == null)
            {
                log.Error("无法获取ID为“{0}”的父内存块", parentId);
                goto End;
            }
            if (startIndex < pblock.UsedSize)
            {
                log.Error("需要追加交换的内存块[{0}]的目标位置[{1}]小于父内存块[{2}]的已使用的容量[{3}]", blockId, startIndex, parentId, pblock.UsedSize);
                goto End;
            }

            /* 获取或追加空闲的内存块 */
            string freeId = null;
            // When the target begins exactly at the parent's used end, one Group block of the
            // moved block's Size is appended there and serves directly as the free block.
            if (startIndex == pblock.UsedSize)
            {
                /* 追加和交换的内存大小相同 */
                log.Debug("调用内存管理模块追加空闲内存块");
                JToken request = new JObject();
                request["ParentId"] = parentId;
                request["BlockType"] = MemoryBlockTypeEnum.Group;
                request["Size"] = block.Size;
                ServerClient.CreateRequest("/Memory/Block/Action/Append", request)
                .Success(freeIdObject =>
                {
                    log.Debug("内存管理模块成功追加空闲内存块");
                    // A reply that is not a string becomes null through as, and the check after
                    // both branches then treats it as a failure.
                    freeId = freeIdObject as string;
                })
                .Error(ex => log.Error(ex, "内存管理模块未能成功追加空闲内存块"))
                .Request();
            }
            else if (startIndex > pblock.UsedSize)
            {
                /* 追加和交换的内存大小不相同 */
                int offsetIndex = startIndex + block.Size;
                // The appended block runs from the current used end to the end of the target
                // region: with UsedSize 20, target 25 and Size 4, offsetIndex is 29 and appendSize
                // is 9.
                int appendSize = offsetIndex - pblock.UsedSize;
                JToken request = new JObject();
                /* 追加内存块 */
                log.Debug("调用内存管理模块追加空闲内存块");
                string appendId = null;
                request["ParentId"] = parentId;
                request["BlockType"] = MemoryBlockTypeEnum.Group;
                request["Size"] = appendSize;
                ServerClient.CreateRequest("/Memory/Block/Action/Append", request)
                .Success(appendIdObject =>
                {
                    log.Debug("内存管理模块成功追加空闲内存块");
                    appendId = appendIdObject as string;
                })
                .Error(ex => log.Error(ex, "内存管理模块未能成功追加空闲内存块"))
                .Request();
                // Stops before the cut-out if the append failed or its callback did not set an ID.
                if (string.IsNullOrEmpty(appendId))
                {
                    log.Error("无法获取新追加的空闲内存块的ID");
                    goto End;
                }
                /* 切出内存块 */
                log.Debug("调用内存管理模块切出内存块");
                // Cuts a piece of the moved block's Size at the target start out of the freshly
                // appended block; with the example above, that is the piece starting at 25 with
                // Size 4, and its returned ID is the free block used for the exchange.
                JToken cutout = new JObject();
                cutout["BlockId"] = appendId;
                cutout["StartIndex"] = startIndex;
                cutout["Size"] = block.Size;
                ServerClient.CreateRequest("/Memory/Block/Calculation2/CutOut", cutout)
                .Success(cutoutIdObject =>
                {
                    log.Debug("内存管理模块成功切出内存块");
                    freeId = cutoutIdObject as string;
                })
                .Error(ex => log.Error(ex, "内存管理模块未能成功切出内存块"))
                .Request();
            }
            // freeId is still null here if any remote step failed or returned no string, so no
            // exchange is attempted.
            if (string.IsNullOrEmpty(freeId))
            {
                log.Error("无法获取空闲内存块的ID");
                goto End;
            }
            /* 交换内存块 */
            log.Debug("调用内存管理模块交换内存块");
            JToken request2 = new JObject();
            request2["BlockId"] = blockId;
            request2["FreeId"] = freeId;
            // Asks the memory module to exchange the moved block with the free block; moved
            // becomes true only if this request reports success.
            ServerClient.CreateRequest("/Memory/Block/Calculation2/Exchange", request2)
            .Success(_ => { log.Debug("内存管理模块成功交换内存块"); moved = true; })
            .Error(ex => log.Error(ex, "内存管理模块未能成功交换内存块"))
            .Request();
            End:
            log.Debug("追加交换完成");
            return moved;
        }

        private static Logger log = LogManager.GetCurrentClassLogger();
    }
}
