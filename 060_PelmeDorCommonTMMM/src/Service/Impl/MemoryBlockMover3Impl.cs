using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using PelmeDor.Common.TMMM.Dao;
using PelmeDor.Common.TMMM.Entity;
using NLog;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.TMMM.Service.Impl
{
  /// <summary>
  /// 下移内存块服务实现
  /// </summary>
  [AppService(Name = "MemoryBlockMover3")]
  public class MemoryBlockMover3Impl : IMemoryBlockMover
  {
    /// <summary>
    /// 日志
    /// </summary>
    private static Logger log = LogManager.GetCurrentClassLogger();

    /// <summary>
    /// 事件服务客户端
    /// </summary>
    [AppResource]
    public IEventServerClient ServerClient;

    /// <summary>
    /// 内存块表数据访问上下文
    /// </summary>
    [AppResource("MemoryBlockDbContext")]
    public MemoryBlockDbContext BlockDbContext;

    /// <summary>
    /// 检查内存块是否允许移动
    /// </summary>
    /// <param name="param">参数，类型 <see cref="JToken"/> </param>
    /// <returns>是否许移动，类型 <see cref="bool"/> </returns>
    public bool IsMovable(JToken param)
    {
      log.Debug("检查内存块是否可以下移...");
      // No rejection returns early; every branch falls through to the final log and return, and
      // only the last branch sets this flag.
      bool isMovable = false;

      if (param == null)
      {
        log.Error("无法获取检查内存块是否移动的参数");
      }
      else
      {
        // 需要移动的内存块的ID
        string blockId = param.Value<string>("BlockId");
        if (string.IsNullOrEmpty(blockId))
        {
          log.Error("无法获取检查是否可移动的内存块的ID");
        }
        else
        {
          // 移动的目标起始地址
          int startIndex = param.Value<int>("StartIndex");
          // The block is loaded before any range check, because the target is judged against its
          // current StartIndex.
          MemoryBlockEntity block = BlockDbContext.SelectByPrimaryKey(blockId);
          if (block == null)
          {
            log.Error("无法获取ID为“{0}”的内存块", blockId);
          }
          else if (startIndex <= block.StartIndex)
          {
            log.Debug("内存块[{0}]移动的目标地址[{1}]小于等于当前的起始地址[{2}]", blockId, startIndex, block.StartIndex);
          }
          else
          {
            // 移动量
            int movement = startIndex - block.StartIndex;
            // The distance may not exceed the block's own size, so the old and new ranges overlap
            // or touch. Example: StartIndex 100, Size 20: target 110 gives movement 10 and
            // continues; target 130 gives movement 30 and is refused.
            if (movement > block.Size)
            {
              log.Debug("内存块[{0}]的移动量[{1}]大于当前的容量[{2}]", blockId, movement, block.Size);
            }
            else
            {
              string nextId = block.NextId;
              // Without a next sibling there is no free block to take space from, so the block is
              // reported as not movable.
              if (string.IsNullOrEmpty(nextId))
              {
                log.Debug("无法获取内存块[{0}]的下一个兄弟内存块ID", blockId);
              }
              else
              {
                MemoryBlockEntity nextBlock = BlockDbContext.SelectByPrimaryKey(nextId);
                if (nextBlock == null)
                {
                  log.Error("无法获取ID为“{0}”的下一个兄弟内存块", nextId);
                }
                else
                {
                  string dataId = nextBlock.DataId;
                  // The next sibling must be free (empty DataId) and at least movement long. With
                  // movement 10, a free sibling of size 10 or 30 passes, while size 8 fails.
                  if (!string.IsNullOrEmpty(dataId))
                  {
                    log.Debug("上一个兄弟内存块[{0}]不是空闲内存块", nextId);
                  }
                  else if (nextBlock.Size < movement)
                  {
                    log.Debug("空闲内存块[{0}]的容量[{1}]小于移动量[{2}]", nextId, nextBlock.Size, movement);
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

      log.Debug("检查完成");
      return isMovable;
    }

    /// <summary>
    /// 尝试移动内存块
    /// </summary>
    /// <param name="param">参数，类型 <see cref="JToken"/> </param>
    /// <returns>是否移动，类型 <see cref="bool"/> </returns>
    public bool TryMove(JToken param)
    {
      log.Debug("尝试下移内存块...");
      // Adds a parent-ID check on the next sibling to the IsMovable checks before calling
      // MoveDown. Too small a free sibling is logged here as an error.
      bool isMoved = false;

      if (param == null)
      {
        log.Error("无法获取移动内存块的参数");
      }
      else
      {
        // 需要移动的内存块的ID
        string blockId = param.Value<string>("BlockId");
        if (string.IsNullOrEmpty(blockId))
        {
          log.Error("无法获取需要移动的内存块的ID");
        }
        else
        {
          // 移动的目标起始地址
          int startIndex = param.Value<int>("StartIndex");

          MemoryBlockEntity block = BlockDbContext.SelectByPrimaryKey(blockId);
          if (block == null)
          {
            log.Error("无法获取ID为“{0}”的内存块", blockId);
          }
          else if (startIndex <= block.StartIndex)
          {
            log.Debug("需要移动的内存块[{0}]的目标起始地址[{1}]小于等于当前的起始地址[{2}]", blockId, startIndex, block.StartIndex);
          }
          else
          {
            int movement = startIndex - block.StartIndex;
            if (movement > block.Size)
            {
              log.Debug("需要移动的内存块[{0}]的移动量[{1}]超过了容量[{2}]", blockId, movement, block.Size);
            }
            else
            {
              string nextId = block.NextId;
              if (string.IsNullOrEmpty(nextId))
              {
                log.Debug("无法获取需要移动的内存块[{0}]的下一个兄弟内存块ID", blockId);
              }
              else
              {
                MemoryBlockEntity nextBlock = BlockDbContext.SelectByPrimaryKey(nextId);
                if (nextBlock == null)
                {
                  log.Error("无法获取ID为“{0}”的下一个兄弟内存块", nextId);
                }
                else
                {
                  // Here the sibling only has to name a parent; MoveDown later compares it with
                  // the block's own parent.
                  string parentId = nextBlock.ParentId;
                  if (string.IsNullOrEmpty(parentId))
                  {
                    log.Error("无法获取下一个兄弟内存块[{0}]的父项ID", nextId);
                  }
                  else
                  {
                    string dataId = nextBlock.DataId;
                    if (!string.IsNullOrEmpty(dataId))
                    {
                      log.Debug("上一个兄弟内存块[{0}]不是空闲内存块", nextId);
                    }
                    else if (nextBlock.Size < movement)
                    {
                      log.Error("空闲内存块[{0}]的容量[{1}]不足", nextId, nextBlock.Size);
                    }
                    else
                    {
                      // isMoved is true only when the checks passed and the block actually moved.
                      isMoved = MoveDown(param);
                    }
                  }
                }
              }
            }
          }
        }
      }

      log.Debug("尝试下移完成");
      return isMoved;
    }

    /// <summary>
    /// 移动内存块
    /// </summary>
    /// <param name="param">参数，类型 <see cref="JToken"/> </param>
    public void Move(JToken param)
    {
      // The result of MoveDown is discarded, so a caller of Move cannot tell whether the block
      // moved; TryMove returns it.
      MoveDown(param);
    }

    /// <summary>
    /// 下移内存块并返回是否成功
    /// </summary>
    /// <param name="param">参数，类型 <see cref="JToken"/> </param>
    /// <returns>是否移动，类型 <see cref="bool"/> </returns>
    private bool MoveDown(JToken param)
    {
      log.Debug("下移内存块...");
      // Becomes true only inside the Success callback of the Down request; every rejection, a
      // failed cut-out or a failed Down leaves it false.
      bool moved = false;
      if (param == null)
      {
        log.Error("无法获取下移内存块的参数");
      }
      else
      {
        // 需要移动的内存块的ID
        string blockId = param.Value<string>("BlockId");
        if (string.IsNullOrEmpty(blockId))
        {
          log.Error("无法获取需要下移的内存块的ID");
        }
        else
        {
          // 移动的目标起始地址
          int startIndex = param.Value<int>("StartIndex");
          MemoryBlockEntity block = BlockDbContext.SelectByPrimaryKey(blockId);
          if (block == null)
          {
            log.Error("无法获取ID为“{0}”的内存块", blockId);
          }
          else if (startIndex <= block.StartIndex)
          {
            log.Error("需要下移的内存块[{0}]的目标起始地址[{1}]不能小于等于当前的起始地址[{2}]", blockId, startIndex, block.StartIndex);
          }
          else
          {
            // 移动量
            int movement = startIndex - block.StartIndex;
            if (movement > block.Size)
            {
              log.Error("需要下移的内存块[{0}]的移动量[{1}]超过了容量[{2}]", blockId, movement, block.Size);
            }
            else
            {
              string parentId = block.ParentId;
              if (string.IsNullOrEmpty(parentId))
              {
                log.Error("无法获取需要下移的内存块[{0}]的父项ID", blockId);
              }
              else
              {
                // 数据ID
                string dataId = block.DataId;
                // The moving block must hold data; a block with an empty DataId is free space and
                // is not moved down.
                if (string.IsNullOrEmpty(dataId))
                {
                  log.Error("需要下移的内存块[{0}]不能是空闲内存块", blockId);
                }
                else
                {
                  // 下一个兄弟项ID
                  string nextId = block.NextId;
                  if (string.IsNullOrEmpty(nextId))
                  {
                    log.Error("无法获取需要下移的内存块[{0}]的下一个兄弟内存块ID", blockId);
                  }
                  else
                  {
                    // The parent block must exist and record both a first and a last child ID
                    // before the next sibling is examined or any request is sent.
                    MemoryBlockEntity parentBlock = BlockDbContext.SelectByPrimaryKey(parentId);
                    if (parentBlock == null)
                    {
                      log.Error("无法获取ID为“{0}”的父项内存块", parentId);
                    }
                    else
                    {
                      // 第一个子项ID
                      string firstId = parentBlock.FirstId;
                      if (string.IsNullOrEmpty(firstId))
                      {
                        log.Error("无法获取父内存块[{0}]的第一个子内存块ID", parentId);
                      }
                      else
                      {
                        // 末个子项ID
                        string lastId = parentBlock.LastId;
                        if (string.IsNullOrEmpty(lastId))
                        {
                          log.Error("无法获取父内存块[{0}]的最后一个子内存块ID", parentId);
                        }
                        else
                        {
                          MemoryBlockEntity nextBlock = BlockDbContext.SelectByPrimaryKey(nextId);
                          if (nextBlock == null)
                          {
                            log.Error("无法获取ID为“{0}”的下一个兄弟内存块", nextId);
                          }
                          else
                          {
                            string nextParentId = nextBlock.ParentId;
                            // The next sibling must name a parent, and that parent must equal the
                            // block's own. A mismatch is logged as a logic error and nothing is
                            // sent.
                            if (string.IsNullOrEmpty(nextParentId))
                            {
                              log.Error("无法获取下一个兄弟内存块[{0}]的父项ID", nextId);
                            }
                            else if (parentId != nextParentId)
                            {
                              log.Error("逻辑错误：需要需要下移的内存块[{0}]的父项ID[{1}]不等于下一个兄弟内存块[{2}]的父项ID[{3}]", blockId, parentId, nextId, nextParentId);
                            }
                            else
                            {
                              string nextDataId = nextBlock.DataId;
                              if (!string.IsNullOrEmpty(nextDataId))
                              {
                                log.Error("需要下移的内存块[{0}]的下一个兄弟内存块[{1}]不是空闲内存块", blockId, nextId);
                              }
                              else if (nextBlock.Size < movement)
                              {
                                log.Error("空闲内存块[{0}]的容量[{1}]不足", nextId, nextBlock.Size);
                              }
                              else
                              {
                                // Stays true when the free sibling is exactly movement long, so no
                                // cut-out is sent. It turns false only if a needed cut-out yields
                                // no ID.
                                bool canMove = true;
                                // Example: next sibling at 120 with size 30 and movement 10. The
                                // cut-out asks for the 10 units starting at the sibling's own
                                // start, 120, leaving the rest as a separate block.
                                if (nextBlock.Size > movement)
                                {
                                  // 剩余的将要切分的内存块大小大于移动量，则需要将空闲内存块先分成两个内存块
                                  log.Debug("调用内存管理模块切出内存块");
                                  string cutoutId = null;
                                  JToken req = new JObject();
                                  req["BlockId"] = nextId;
                                  req["StartIndex"] = nextBlock.StartIndex;
                                  req["Size"] = movement;
                                  ServerClient.CreateRequest("/Memory/Block/Calculation2/CutOut", req)
                                              .Success(cutoutIdObject =>
                                              {
                                                log.Debug("内存管理模块成功切出内存块");
                                                cutoutId = cutoutIdObject as string;
                                              })
                                              .Error(ex =>
                                              {
                                                log.Error(ex, "内存管理模块未能成功切出内存块");
                                              })
                                              .Request();
                                  // Only whether a string ID came back is checked: a failed
                                  // request or a non-string result leaves cutoutId null and
                                  // cancels the move.
                                  if (string.IsNullOrEmpty(cutoutId))
                                  {
                                    log.Error("无法获取切出的内存块的ID");
                                    canMove = false;
                                  }
                                }

                                if (canMove)
                                {
                                  log.Debug("调用内存管理模块下移内存块");
                                  // The Down request carries only blockId as its payload; the
                                  // target address and the distance are not sent with it.
                                  ServerClient.CreateRequest("/Memory/Block/Calculation2/Down", blockId)
                                              .Success(_ =>
                                              {
                                                log.Debug("内存管理模块成功下移内存块");
                                                moved = true;
                                              })
                                              .Error(ex =>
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
          }
        }
      }

      log.Debug("下移完成");
      return moved;
    }
  }
}
