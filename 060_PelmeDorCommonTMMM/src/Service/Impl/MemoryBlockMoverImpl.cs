/*
 * Dispatches a block move to one of six injected movers after checking the rules they share: the
 * target start must be non-negative and differ from the current start, and the block must exist,
 * carry a DataId and be of Group type. IsMovable asks each mover in a fixed order and stops at the
 * first that says yes. TryMove walks the same order with TryMove, so the first mover that succeeds
 * ends the loop and the later ones are never called. Move forwards to TryMove and drops its
 * result.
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
    using System.Collections.Generic;

    /// <summary>
    /// 表示内存块移动模块
    /// </summary>
    [AppService(Name = "MemoryBlockMover", Type = typeof(IMemoryBlockMover))]
    public class MemoryBlockMoverImpl : IMemoryBlockMover
    {
        /// <summary>
        /// 获取或设置内存块数据访问对象
        /// </summary>
        [AppResource("MemoryBlockDbContext")]
        public MemoryBlockDbContext BlockDbContext;
        /// <summary>
        /// 获取或设置向上移动内存块模块
        /// </summary>
        [AppResource("MemoryBlockMover1")]
        public IMemoryBlockMover UpService;
        /// <summary>
        /// 获取或设置向上交换移动内存块模块
        /// </summary>
        [AppResource("MemoryBlockMover2")]
        public IMemoryBlockMover UpExchangeService;
        /// <summary>
        /// 获取或设置向下移动内存块模块
        /// </summary>
        [AppResource("MemoryBlockMover3")]
        public IMemoryBlockMover DownService;
        /// <summary>
        /// 获取或设置向下追加移动内存块模块
        /// </summary>
        [AppResource("MemoryBlockMover4")]
        public IMemoryBlockMover DownAppendService;
        /// <summary>
        /// 获取或设置向下交换移动内存块模块
        /// </summary>
        [AppResource("MemoryBlockMover5")]
        public IMemoryBlockMover DownExchangeService;
        /// <summary>
        /// 获取或设置向末尾追加交换移动内存块模块
        /// </summary>
        [AppResource("MemoryBlockMover6")]
        public IMemoryBlockMover AppendChangeService;
        /// <summary>
        /// 判断指定的内存块是否可以移动
        /// </summary>
        /// <param name="param">要移动的内存块的参数</param>
        /// <returns>如果可以移动则返回true，否则返回false</returns>
        public bool IsMovable(JToken param)
        {
            log.Debug("检查内存块是否可移动...");
            // Stays false on every early exit and unless one of the movers accepts the request.
            bool isSuccess = false;
            if (param == null)
            {
                log.Error("无法获取判断内存块是否可移动的参数");
                goto End;
            }
            string blockId = param.Value<string>("BlockId");
            if (string.IsNullOrEmpty(blockId))
            {
                log.Error("无法获取需要判断是否可以移动的内存块ID");
                goto End;
            }
            // A missing StartIndex reads as 0 through Value<int>, so it passes the non-negative
            // check and is treated as a move to address 0.
            int startIndex = param.Value<int>("StartIndex");
            if (startIndex < 0)
            {
                log.Debug("内存块的移动目标地址[{0}]必须大于等于0", startIndex);
                goto End;
            }
            MemoryBlockEntity block = BlockDbContext.SelectByPrimaryKey(blockId);
            if (block == null)
            {
                log.Error("无法获取ID为“{0}”的内存块", blockId);
                goto End;
            }
            // A block without a DataId is treated as free space, which this dispatcher refuses to
            // move.
            string dataId = block.DataId;
            if (string.IsNullOrEmpty(dataId))
            {
                log.Error("空闲内存块[{0}]无法移动", blockId);
                goto End;
            }
            string blockType = block.BlockType;
            if (blockType != MemoryBlockTypeEnum.Group)
            {
                log.Error("非内存分组[{0}]无法移动", blockId);
                goto End;
            }
            // A target equal to the current start is rejected here, so no mover is asked for a
            // zero-distance move.
            if (startIndex == block.StartIndex)
            {
                log.Debug("内存块[{0}]的移动目标起始地址[{1}]和当前的起始地址[{2}]相同", blockId, startIndex, block.StartIndex);
                goto End;
            }
            /* 检查能否用动态块移动内存块 */
            List<IMemoryBlockMover> list = new List<IMemoryBlockMover>();
            // The order sets precedence: when several movers accept the same request, the earliest
            // one in this list decides the answer.
            list.Add(UpService); // 向上移动
            list.Add(UpExchangeService); // 向上交换移动
            list.Add(DownService); // 向下移动
            list.Add(DownAppendService); // 向下追加移动
            list.Add(DownExchangeService); // 向下交换移动
            list.Add(AppendChangeService); // 向末尾追加交换移动
            foreach (IMemoryBlockMover service in list)
            {
                // Each mover re-reads the block and applies its own, narrower checks; a false from
                // one simply moves the loop on to the next.
                if (service.IsMovable(param))
                {
                    isSuccess = true;
                    break;
                }
            }
            list.Clear();
            End:
            log.Debug("检查完成");
            return isSuccess;
        }
        /// <summary>
        /// 尝试移动指定的内存块
        /// </summary>
        /// <param name="param">要移动的内存块的参数</param>
        /// <returns>如果操作成功则返回true，否则返回false</returns>
        public bool TryMove(JToken param)
        {
            log.Debug("尝试移动内存块...");
            bool isSuccess = false;
            // The same checks as IsMovable are repeated because MemoryBlockMoveServiceImpl.Move
            // reaches this method without calling IsMovable first.
            if (param == null)
            {
                log.Error("无法获取判断内存块是否可移动的参数");
                goto End;
            }
            string blockId = param.Value<string>("BlockId");
            if (string.IsNullOrEmpty(blockId))
            {
                log.Error("无法获取需要判断是否可以移动的内存块ID");
                goto End;
            }
            int startIndex = param.Value<int>("StartIndex");
            if (startIndex < 0)
            {
                log.Debug("内存块的移动目标地址[{0}]必须大于等于0", startIndex);
                goto End;
            }
            MemoryBlockEntity block = BlockDbContext.SelectByPrimaryKey(blockId);
            if (block == null)
            {
                log.Error("无法获取ID为“{0}”的内存块", blockId);
                goto End;
            }
            string dataId = block.DataId;
            if (string.IsNullOrEmpty(dataId))
            {
                log.Error("空闲内存块[{0}]无法移动", blockId);
                goto End;
            }
            string blockType = block.BlockType;
            if (blockType != MemoryBlockTypeEnum.Group)
            {
                log.Error("非内存分组[{0}]无法移动", blockId);
                goto End;
            }
            if (startIndex == block.StartIndex)
            {
                log.Debug("内存块[{0}]的移动目标起始地址[{1}]和当前的起始地址[{2}]相同", blockId, startIndex, block.StartIndex);
                goto End;
            }
            /* 检查能否用动态块移动内存块 */
            List<IMemoryBlockMover> list = new List<IMemoryBlockMover>();
            list.Add(UpService); // 向上移动
            list.Add(UpExchangeService); // 向上交换移动
            list.Add(DownService); // 向下移动
            list.Add(DownAppendService); // 向下追加移动
            list.Add(DownExchangeService); // 向下交换移动
            list.Add(AppendChangeService); // 向末尾追加交换移动
            foreach (IMemoryBlockMover service in list)
            {
                // The first mover whose TryMove returns true has carried out the move; later
                // movers are not called, so the list order also decides which strategy is used.
                if (service.TryMove(param))
                {
                    isSuccess = true;
                    break;
                }
            }
            list.Clear();
            End:
            log.Debug("尝试移动完成");
            return isSuccess;
        }

        /// <summary>
        /// 移动指定的内存块：交给第一个能够移动它的模块
        /// </summary>
        /// <param name="param">要移动的内存块的参数</param>
        public void Move(JToken param)
        {
            // Whether any mover succeeded is not reported to the caller of Move.
            TryMove(param);
        }

        private static Logger log = LogManager.GetCurrentClassLogger();
    }
}
