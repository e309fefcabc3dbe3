/*
 * Decides whether an occupied memory block can be swapped upward into free space under the same
 * parent, and can carry out that swap through the event server. Each entry point reads BlockId and
 * StartIndex from the JSON parameter and loads the block through BlockDbContext. It then runs the
 * same chain of checks: the target lies below the current start, the distance is larger than the
 * block size, the parent is present, and a free sibling region covers the whole target range.
 * IsMovable stops after these checks. TryMove runs them and then passes the same parameter to
 * MoveCore, which checks again, cuts the free region to fit when needed and requests the exchange.
 * Move calls MoveCore and drops its result.
 */
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using PelmeDor.Common.TMMM.Dao;
using PelmeDor.Common.TMMM.Entity;
using NLog;
using Newtonsoft.Json.Linq;
using System.Text;

namespace PelmeDor.Common.TMMM.Service.Impl
{
  /// <summary>
  /// 上交换内存块服务实现
  /// </summary>
  [AppService(Name = "MemoryBlockMover2")]
  public class MemoryBlockMover2Impl : IMemoryBlockMover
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
      log.Debug("检查内存块是否可以上交换...");
      // Rejections never return early; every branch falls through to the final log and return, and
      // only the branch that finds a free block sets this flag.
      bool isMovable = false;

      if (param == null)
      {
        log.Error("无法获取检查内存块是否移动的参数");
      }
      else
      {
        // 需要移动的内存块的ID
        string blockId = param.Value<string>("BlockId");
        // A missing or empty BlockId stops the check before any database access.
        if (string.IsNullOrEmpty(blockId))
        {
          log.Error("无法获取检查是否可移动的内存块的ID");
        }
        else
        {
          // 移动的目标起始地址
          int startIndex = param.Value<int>("StartIndex");
          // A missing StartIndex reads as 0 and passes this test; only negative targets are
          // refused here.
          if (startIndex < 0)
          {
            log.Error("内存块的移动目标地址[{0}]不能小于0", startIndex);
          }
          else
          {
            // 获取内存块
            MemoryBlockEntity block = BlockDbContext.SelectByPrimaryKey(blockId);
            // A block that is not found, or a target at or above its current start, ends the
            // check; an upward swap needs a strictly lower address.
            if (block == null)
            {
              log.Error("无法获取ID为“{0}”的内存块", blockId);
            }
            else if (startIndex >= block.StartIndex)
            {
              log.Debug("内存块[{0}]移动的目标地址[{1}]大于等于当前的起始地址[{2}]", blockId, startIndex, block.StartIndex);
            }
            else
            {
              // 移动量
              int movement = block.StartIndex - startIndex;
              // Requiring movement greater than Size means the target range [startIndex,
              // startIndex + Size) ends strictly before the block's current start, so old and new
              // ranges never overlap. Example: StartIndex 100, Size 20, target 85 gives movement
              // 15 and is refused; target 50 gives movement 50 and continues.
              if (movement <= block.Size)
              {
                log.Debug("内存块[{0}]的移动量[{1}]小于等于当前的容量[{2}]", blockId, movement, block.Size);
              }
              else
              {
                // 父项ID
                string parentId = block.ParentId;
                // The parent ID scopes the free-block search below to the same parent, so a block
                // without one cannot be checked.
                if (string.IsNullOrEmpty(parentId))
                {
                  log.Error("无法获取需要移动的内存块[{0}]的父项ID", blockId);
                }
                else
                {
                  // endIndex is the end of the target range: with target 50 and Size 20 it is 70.
                  int endIndex = startIndex + block.Size;
                  // 条件
                  StringBuilder where = new StringBuilder("parent_id = '");
                  where.Append(parentId.Replace("'", "''"));
                  where.Append("' AND (data_id = '' OR data_id IS NULL)");
                  where.Append(" AND start_index <= ");
                  where.Append(startIndex.ToString());
                  where.Append(" AND (start_index + size) >= ");
                  where.Append(endIndex.ToString());
                  where.Append(" ORDER BY size, start_index LIMIT 1");
                  // The query wants a free block (data_id empty or null) under the same parent
                  // whose span from start_index to start_index + size covers 50..70 in the
                  // example. Ordering by size, then start_index, picks the smallest fitting block,
                  // lowest address first. Single quotes in parentId are doubled so the value stays
                  // inside its SQL string literal.
                  MemoryBlockEntity freeBlock = BlockDbContext.SelectOneByWhere(where.ToString());
                  if (freeBlock == null)
                  {
                    log.Debug("没有可用的空闲内存块");
                  }
                  else
                  {
                    // The found free block is not kept; any later move queries for it again.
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
      log.Debug("尝试上交换内存块...");
      // Runs the same checks as IsMovable, but a distance that is too small is logged here as an
      // error rather than a debug message.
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
          if (startIndex < 0)
          {
            log.Error("内存块的移动目标起始地址[{0}]不允许小于0", startIndex);
          }
          else
          {
            // 获取内存块
            MemoryBlockEntity block = BlockDbContext.SelectByPrimaryKey(blockId);
            if (block == null)
            {
              log.Error("无法获取ID为“{0}”的内存块", blockId);
            }
            else if (startIndex >= block.StartIndex)
            {
              log.Debug("需要移动的内存块[{0}]的目标起始地址[{1}]不能大于等于当前的起始地址[{2}]", blockId, startIndex, block.StartIndex);
            }
            else
            {
              int movement = block.StartIndex - startIndex;
              if (movement <= block.Size)
              {
                log.Error("需要移动的内存块[{0}]的移动量[{1}]小于等于容量[{2}]", blockId, movement, block.Size);
              }
              else
              {
                // 父项ID
                string parentId = block.ParentId;
                if (string.IsNullOrEmpty(parentId))
                {
                  log.Error("无法获取需要移动的内存块[{0}]的父项ID", blockId);
                }
                else
                {
                  // Same target range and free-block query as IsMovable; the result only decides
                  // whether MoveCore is called.
                  int endIndex = startIndex + block.Size;
                  StringBuilder where = new StringBuilder("parent_id = '");
                  where.Append(parentId.Replace("'", "''"));
                  where.Append("' AND (data_id = '' OR data_id IS NULL)");
                  where.Append(" AND start_index <= ");
                  where.Append(startIndex.ToString());
                  where.Append(" AND (start_index + size) >= ");
                  where.Append(endIndex.ToString());
                  where.Append(" ORDER BY size, start_index LIMIT 1");
                  MemoryBlockEntity freeBlock = BlockDbContext.SelectOneByWhere(where.ToString());
                  if (freeBlock == null)
                  {
                    log.Debug("没有可用的空闲内存块");
                  }
                  else
                  {
                    // isMoved is true only when the move reports that the swap succeeded.
                    // MoveCore repeats all the checks and the query with the same parameters rather
                    // than reusing the block found here.
                    isMoved = MoveCore(param);
                  }
                }
              }
            }
          }
        }
      }

      log.Debug("尝试上交换完成");
      return isMoved;
    }

    /// <summary>
    /// 移动内存块
    /// </summary>
    /// <param name="param">参数，类型 <see cref="JToken"/> </param>
    public void Move(JToken param)
    {
      // The swap result is discarded, so a caller of Move cannot tell whether the exchange
      // happened; TryMove returns it.
      MoveCore(param);
    }

    /// <summary>
    /// 移动内存块并返回是否交换成功
    /// </summary>
    /// <param name="param">参数，类型 <see cref="JToken"/> </param>
    /// <returns>是否交换成功，类型 <see cref="bool"/> </returns>
    private bool MoveCore(JToken param)
    {
      log.Debug("上交换内存块...");
      // Becomes true only inside the Success callback of the exchange request; every rejection, a
      // failed cut-out or a failed exchange leaves it false.
      bool moved = false;
      if (param == null)
      {
        log.Error("无法获取上交换内存块的参数");
      }
      else
      {
        // 需要移动的内存块的ID
        string blockId = param.Value<string>("BlockId");
        if (string.IsNullOrEmpty(blockId))
        {
          log.Error("无法获取需要上交换的内存块的ID");
        }
        else
        {
          // 移动的目标起始地址
          int startIndex = param.Value<int>("StartIndex");
          if (startIndex < 0)
          {
            log.Error("上交换的内存块的目标起始地址[{0}]不允许小于0", startIndex);
          }
          else
          {
            // 获取内存块
            MemoryBlockEntity block = BlockDbContext.SelectByPrimaryKey(blockId);
            if (block == null)
            {
              log.Error("无法获取ID为“{0}”的内存块", blockId);
            }
            else if (startIndex >= block.StartIndex)
            {
              log.Error("需要上交换的内存块[{0}]的目标起始地址[{1}]不能大于等于当前的起始地址[{2}]", blockId, startIndex, block.StartIndex);
            }
            else
            {
              int movement = block.StartIndex - startIndex;
              if (movement <= block.Size)
              {
                log.Error("需要上交换的内存块[{0}]的移动量[{1}]小于等于容量[{2}]", blockId, movement, block.Size);
              }
              else
              {
                // 父项ID
                string parentId = block.ParentId;
                if (string.IsNullOrEmpty(parentId))
                {
                  log.Error("无法获取需要上交换的内存块[{0}]的父项ID", blockId);
                }
                else
                {
                  // 交换的数据ID
                  string dataId = block.DataId;
                  // In addition to the checks in IsMovable and TryMove, this path requires the
                  // block itself to hold data. A block with an empty DataId is free space and is
                  // not swapped.
                  if (string.IsNullOrEmpty(dataId))
                  {
                    log.Error("空闲内存块[{0}]不能被移动", blockId);
                  }
                  else
                  {
                    // 获取父项内存块
                    MemoryBlockEntity parentBlock = BlockDbContext.SelectByPrimaryKey(parentId);
                    // The parent block must exist and record both a first and a last child ID
                    // before any request is sent.
                    if (parentBlock == null)
                    {
                      log.Error("无法获取ID为“{0}”的父项块", parentId);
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
                          // Target range end, computed as in IsMovable, for the covering
                          // free-block query below.
                          int endIndex = startIndex + block.Size;
                          StringBuilder where = new StringBuilder("parent_id = '");
                          where.Append(parentId.Replace("'", "''"));
                          where.Append("' AND (data_id = '' OR data_id IS NULL)");
                          where.Append(" AND start_index <= ");
                          where.Append(startIndex.ToString());
                          where.Append(" AND (start_index + size) >= ");
                          where.Append(endIndex.ToString());
                          where.Append(" ORDER BY size, start_index LIMIT 1");
                          // 获取能容纳目标区域的空闲内存块
                          MemoryBlockEntity freeBlock = BlockDbContext.SelectOneByWhere(where.ToString());
                          if (freeBlock == null)
                          {
                            // 未获取到
                            log.Debug("没有可用的空闲内存块");
                          }
                          else
                          {
                            // Ends up as the ID of a free block spanning exactly the target range,
                            // or stays null when the cut-out fails.
                            string freeId = null;
                            // 获取到了
                            if (freeBlock.StartIndex == startIndex && freeBlock.Size == block.Size)
                            {
                              // 由于此空闲内存块的开始地址与目标起始地址相同，如果与要交换的内存块的大小也相同，就无需切分
                              freeId = freeBlock.Id;
                            }
                            else
                            {
                              // 调用内存模块对空闲内存块进行切分
                              log.Debug("调用内存管理模块切出内存块");
                              // Example: a free block at 40 with size 40, target 50 and Size 20.
                              // The request asks the memory module to cut the 20 units starting at
                              // 50 out of that block. The Success value becomes freeId only if it
                              // is a string.
                              JToken req = new JObject();
                              req["BlockId"] = freeBlock.Id;
                              req["StartIndex"] = startIndex;
                              req["Size"] = block.Size;
                              ServerClient.CreateRequest("/Memory/Block/Calculation2/CutOut", req)
                                          .Success(coutoutIdObject =>
                                          {
                                            log.Debug("内存管理模块成功切出内存块");
                                            freeId = coutoutIdObject as string;
                                          })
                                          .Error(ex =>
                                          {
                                            // A failed cut-out leaves freeId null, which the check
                                            // below turns into a logged skip with no exchange.
                                            log.Error("内存管理模块未能成功切出内存块");
                                          })
                                          .Request();
                            }

                            // Non-empty only if the exact-match branch set it or the cut-out
                            // Success callback ran before this line.
                            if (string.IsNullOrEmpty(freeId))
                            {
                              // 没能获取到空闲内存块的ID
                              log.Debug("无法获取可交换的空闲内存块的ID");
                            }
                            else
                            {
                              // 调用内存模块将两个内存块进行交换
                              log.Debug("调用内存管理模块交换内存块");
                              JToken req = new JObject();
                              req["BlockId"] = blockId;
                              req["FreeId"] = freeId;
                              // The swap is sent with the occupied block ID and the free block ID;
                              // its outcome is logged and returned by MoveCore.
                              ServerClient.CreateRequest("/Memory/Block/Calculation2/Exchange", req)
                                          .Success(_ =>
                                          {
                                            log.Debug("内存管理模块成功交换内存块");
                                            moved = true;
                                          })
                                          .Error(ex =>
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
          }
        }
      }
      log.Debug("上交换完成");
      return moved;
    }
  }
}
