/*
 * Rearranges memory blocks stored as database rows. Each block has a parent, siblings linked both
 * ways through PrevId and NextId, a StartIndex and a Size, and a DataId that is empty while the
 * block is free; a parent marks its first and last child with FirstId and LastId. Merge joins two
 * adjacent free siblings, CutOut splits one free block into up to three contiguous free blocks,
 * and Exchange, Up and Down swap an occupied block with a free sibling. Each method loads entities
 * through BlockDbContext and runs all its checks before its first write, then changes single
 * columns through BlockMapper and adds or deletes whole rows through BlockDbContext.
 */
using NLog;
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using PelmeDor.Common.TMMM.Entity;
using PelmeDor.Common.TMMM.Dao;

namespace PelmeDor.Common.TMMM.Service.Impl
{
    /// <summary>
    /// 带有数据连接关系的内存块计算服务器2
    /// </summary>
    /// <remarks>
    /// 此服务依赖其它内存管理服务，请确保其它服务已经成功初始化：
    /// 内存管理模块和内存管理模块2。
    /// </remarks>
    [AppService(Name = "DataLinkMemoryBlockCalculation2Service", Type = typeof(IDataLinkMemoryBlockCalculation2Service))]
    public class DataLinkMemoryBlockCalculation2ServiceImpl : IDataLinkMemoryBlockCalculation2Service
    {
        #region 静态成员
        /// <summary>
        /// 日志对象
        /// </summary>
        static Logger log = LogManager.GetCurrentClassLogger();
        #endregion

        #region 网络客户端
        /// <summary>
        /// 发布事件时使用客户端对象
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;
        #endregion

        #region 内存块数据库合约
        /// <summary>
        /// 内存块所有的数据库合约实现
        /// </summary>
        [AppResource("MemoryBlockDbContext")]
        public MemoryBlockDbContext BlockDbContext;
        #endregion

        #region 内存库数据访问对象（不使用ORMap的低层操作）
        /// <summary>
        /// Used only for single-column writes addressed by block ID (PrevId, NextId, FirstId,
        /// LastId, Size, StartIndex); whole-row select, add and delete go through BlockDbContext.
        /// Like the other AppResource fields it stays null until injection assigns it.
        /// </summary>
        [AppResource("MemoryBlockMapper")]
        public IMemoryBlockMapper BlockMapper;
        #endregion

        /// <summary>
        /// 合并内存块
        /// </summary>
        /// <param name="param">
        /// 参数JSON对象：
        /// {
        ///     TargetId：目标内存块ID，
        ///     SourceId：源内存块ID
        /// }
        /// </param>
        /// <remarks>
        /// 两个内存块必须为从属于相同的父内存块，必须为兄弟内存块，并且都是空闲内存块，合并后目标内存块在左，源内存块在右，源内存块将被删除，而目标内存块
        /// 将增大容量
        /// </remarks>
        public void Merge(JToken param)
        {
            // Merge returns nothing, so success and failure can only be told apart from the log.
            // Every check below ends with break and no write, so a rejected merge leaves the
            // database unchanged.
            log.Debug("合并内存块...");
            // The do/while(false) block lets each failed check break straight to the closing debug
            // log instead of nesting the rest of the method or returning from several places.
            do
            {
                if (param == null)
                {
                    log.Error("无法获取合并内存块的参数");
                    break;
                }

                // A missing key yields null and an empty value yields an empty string; both are
                // rejected by the same IsNullOrEmpty test.
                string targetId = param.Value<string>("TargetId");
                if(string.IsNullOrEmpty(targetId))
                {
                    log.Error("无法获取目标内存块的ID");
                    break;
                }

                string sourceId = param.Value<string>("SourceId");
                if(string.IsNullOrEmpty(sourceId))
                {
                    log.Error("无法获取源内存块的ID");
                    break;
                }

                // 获取目标内存块的实体
                MemoryBlockEntity target = BlockDbContext.SelectByPrimaryKey(targetId);
                if (target == null)
                {
                    log.Error("无法获取ID为“{0}”的内存块ID", targetId);
                    break;
                }

                // 获取源内存块的实体
                MemoryBlockEntity source = BlockDbContext.SelectByPrimaryKey(sourceId);
                if(source == null)
                {
                    log.Error("无法获取ID为“{0}”的内存块ID", sourceId);
                    break;
                }

                // 检查目标内存块必须是空闲内存块
                string dataId = target.DataId;
                // A block counts as free only when DataId is null or empty. Any non-empty DataId,
                // even one whose data no longer exists, blocks the merge.
                if(!string.IsNullOrEmpty(dataId))
                {
                    log.Error("目标内存块[{0}]不是空闲内存块，无法合并", targetId);
                    break;
                }

                // 检查源内存块必须是空闲内存块
                dataId = source.DataId;
                if (!string.IsNullOrEmpty(dataId))
                {
                    log.Error("源内存块[{0}]不是空闲内存块，无法被合并", sourceId);
                    break;
                }

                // 获取目标内存块的父内存块
                string parentId = target.ParentId;
                if(string.IsNullOrEmpty(parentId))
                {
                    log.Error("无法获取目标内存块[{0}]的父项ID", targetId);
                    break;
                }

                // The parent row is only checked for existence. Its FirstId never changes here,
                // because the target stays in place as the left block and keeps its position.
                MemoryBlockEntity parent = BlockDbContext.SelectByPrimaryKey(parentId);
                if(parent == null)
                {
                    log.Error("无法获取ID为“{0}”的父内存块", parentId);
                    break;
                }

                // 检查目标内存块和源内存块必须是相同的父内存块
                string sourceParentId = source.ParentId;
                if(string.IsNullOrEmpty(sourceParentId))
                {
                    log.Error("无法获取源内存块[{0}]的父项ID", sourceId);
                    break;
                }

                // Same-parent is checked separately from the sibling links below. This catches
                // rows whose NextId and PrevId agree but whose ParentId values differ.
                if(parentId != sourceParentId)
                {
                    log.Error("目标内存块[{0}]和源内存块[{1}]不属于同一个父内存块", targetId, sourceId);
                    break;
                }

                // 检查目标内存块的下一个兄弟内存块必须是源内存块
                string nextId = target.NextId;
                if(string.IsNullOrEmpty(nextId))
                {
                    log.Error("无法获取目标内存块[{0}]的下一个兄弟内存块ID", targetId);
                    break;
                }

                // Adjacency is checked from both ends, target.NextId here and source.PrevId below.
                // A merge only goes ahead when the two links agree, so one stale pointer is enough
                // to reject it.
                if(nextId != sourceId)
                {
                    log.Error("源内存块[{0}]不是目标内存块[{1}]的下一个兄弟内存块", sourceId, targetId);
                    break;
                }

                // 源内存块的上一个兄弟内存块必须是目标内存块
                string prevId = source.PrevId;
                if(string.IsNullOrEmpty(prevId))
                {
                    log.Error("无法获取目标内存块[{0}]的上一个兄弟内存块ID", sourceId);
                    break;
                }

                if(prevId != targetId)
                {
                    log.Error("目标内存块[{0}]不是源内存块[{1}]的上一个兄弟内存块", targetId, sourceId);
                    break;
                }

                // 主要有两种情况，要么源内存块右侧没有兄弟节点，要么源内存块右侧还有兄弟节点
                string nextNextId = source.NextId;
                MemoryBlockEntity nextNext = null;
                // An empty NextId means the source is the parent's last child. A non-empty NextId
                // that points to a missing row is treated as an error, not as the end of the
                // chain.
                if (!string.IsNullOrEmpty(nextNextId))
                {
                    nextNext = BlockDbContext.SelectByPrimaryKey(nextNextId);
                    if (nextNext == null)
                    {
                        log.Error("无法获取ID为“{0}”的下一个兄弟内存块", nextNextId);
                        break;
                    }
                }
                if (nextNext == null)
                {
                    // 右侧没有兄弟节点，需要修改NextId，更新父节点的LastId
                    BlockMapper.UpdateNextId(targetId, null);
                    // The source was the last child, so after it is removed the target becomes the
                    // parent's LastId. The target's NextId was cleared in the line above.
                    BlockMapper.UpdateLastId(parentId, targetId);
                }
                else
                {
                    // 右侧还有兄弟节点，需要更新目标节点的NextId，更新右侧兄弟节点的PrevId
                    BlockMapper.UpdateNextId(targetId, nextNextId);
                    // The source is bypassed in both directions: target.NextId and the right
                    // neighbour's PrevId now point at each other. Only after this can the source
                    // row be deleted without leaving dangling links.
                    BlockMapper.UpdatePrevId(nextNextId, targetId);
                }

                // 重新设置目标内存块的容量
                int newSize = target.Size + source.Size;
                // The new size is the plain sum of the loaded sizes, for example 40 + 24 = 64.
                // StartIndex is left alone because the target is the left block and already begins
                // where the merged range begins.
                BlockMapper.UpdateSize(targetId, newSize);

                // 删除源内存块
                BlockDbContext.DeleteByPrimaryKey(sourceId);
            } while (false);

            // This line is reached on success and after any failed check alike.
            log.Debug("合并完成");
        }

        /// <summary>
        /// 切出新的内存块
        /// </summary>
        /// <param name="param">
        /// 参数JSON对象：
        /// {
        ///     BlockId：需要切割的内存块的ID
        ///     StartIndex：被切割的内存块的的起始索引
        ///     Size：切割出一个新的内存块的大小
        /// }
        /// </param>
        /// <returns>切出的内存块的ID，无需切割时为被切割的内存块的ID，失败时为null</returns>
        /// <remarks>
        /// 切出的内存块的容量加上剩余的内存块的容量总是等于被切割的内存块的容量
        /// </remarks>
        public string CutOut(JToken param)
        {
            // 先添加游离的内存块，因为更新兄弟内存块关系和父子节点关系会被不同的触发器监控到，避免进入错误状态

            log.Debug("切出内存块...");
            // Stays null on every failure path. It is set to the original ID when no cut is
            // needed, and to the new block's ID after a real cut.
            string result = null;
            do
            {
                if(param == null)
                {
                    log.Error("无法获取切出内存块的参数");
                    break;
                }

                // 获取需要切割的内存块的ID
                string id = param.Value<string>("BlockId");
                if(string.IsNullOrEmpty(id))
                {
                    log.Error("无法获取被切割的内存块的ID");
                    break;
                }

                // 获取需要切出的内存块开始地址
                int startIndex = param.Value<int>("StartIndex");

                // 获取需要被切出的内存块的容量
                int size = param.Value<int>("Size");
                // Size must be positive. StartIndex is not checked here; it is only bounded
                // against the block's own range below.
                if (size < 1)
                {
                    log.Error("切出的内存块的容量[{0}]不能小于1", size);
                    break;
                }

                // 获取需要切割的内存块的实体
                MemoryBlockEntity entity = BlockDbContext.SelectByPrimaryKey(id);
                if(entity == null)
                {
                    log.Error("无法获取ID为“{0}”的内存块", id);
                    break;
                }

                // 被切割的内存块必须是空闲内存块
                string dataId = entity.DataId;
                if(!string.IsNullOrEmpty(dataId))
                {
                    log.Error("被切割的内存块[{0}]不是空闲内存块，不能被切割", id);
                    break;
                }

                // 必须有父内存块
                string parentId = entity.ParentId;
                if(string.IsNullOrEmpty(parentId))
                {
                    log.Error("无法获取内存块[{0}]的父项ID", id);
                    break;
                }

                // 切出的子内存块的起始地址必须大于或者等于被切割的内存块的起始地址
                int startIndex1 = entity.StartIndex;
                // The requested range [startIndex, startIndex + size) must lie inside the block's
                // range [StartIndex, StartIndex + Size). Both ends are treated as half-open, with
                // the end index exclusive.
                if(startIndex < startIndex1)
                {
                    log.Error("切出的内存块的起始地址[{0}]不能小于被切割的内存块[{1}]的起始地址[{2}]", startIndex, id, startIndex1);
                    break;
                }

                // 切出内存块的终止地址等于起始地址+容量
                int endIndexCalc1 = startIndex1 + entity.Size;
                // Example: the block starts at 100 with Size 50, so endIndexCalc1 is 150. A
                // request for StartIndex 120 and Size 10 gives endIndexCalc2 = 130, which passes
                // the check below.
                int endIndexCalc2 = startIndex + size;

                // 切出的子内存块的终止地址必须小于或者等于被切割的内存块的终止地址
                if(endIndexCalc2 > endIndexCalc1 )
                {
                    log.Error("切出的内存块的终止地址[{0}]不能大于被切割的内存块[{1}]的终止地址[{2}]", endIndexCalc2, id, endIndexCalc1);
                    break;
                }

                // 如果被切出的内存块正好等于被切割的内存块，不做任何修改，直接返回被切割的内存块的ID
                if (startIndex == entity.StartIndex && size == entity.Size)
                {
                    // When the request covers the whole block, nothing is written and the caller
                    // gets back the ID it passed in, not a new one.
                    log.Debug("该内存块不需要切割");
                    result = id;
                    break;
                }

                // 内存块是连续的，切出的内存块可能只有左侧兄弟节点，有可能既有左侧又有右侧兄弟节点，有可能只有右侧兄弟节点。
                // 左侧兄弟节点和右侧兄弟节点必须具有相同的父内存块，被切出的内存块和两个兄弟节点都必须具有相同的父内存块

                // +-----+----------+-----+
                // |     |          |     |
                // | 左  |   切出的  |右   |
                // | 侧  | 内存块    |侧   |
                // | 节  |          |节   |
                // | 点  |          |点   |
                // +-----+----------+-----+

                // 获取被切割的内存块的左侧兄弟内存块
                string prevId = entity.PrevId;
                MemoryBlockEntity prev = null;
                if (!string.IsNullOrEmpty(prevId))
                {
                    // prev stays null both when PrevId is empty and when no row is found for it.
                    // Either way the later branch treats the cut block as having no left sibling
                    // and rewrites the parent's FirstId.
                    prev = BlockDbContext.SelectByPrimaryKey(prevId);
                }

                // 获取被切割的内存块的右侧兄弟节点
                string nextId = entity.NextId;
                MemoryBlockEntity next = null;
                if (!string.IsNullOrEmpty(nextId))
                {
                    next = BlockDbContext.SelectByPrimaryKey(nextId);
                }

                // 添加游离的切出的内存块
                log.Debug("添加游离的切出的内存块");
                // Each new block gets a fresh GUID string as its primary key. The original block's
                // ID is not reused, because that row is deleted at the end.
                string newId = System.Guid.NewGuid().ToString();
                MemoryBlockEntity newEntity = new MemoryBlockEntity();
                newEntity.DataId = null;
                newEntity.ParentId = entity.ParentId;
                newEntity.PrevId = null;
                newEntity.NextId = null;
                newEntity.FirstId = null;
                newEntity.LastId = null;
                newEntity.BlockType = entity.BlockType;
                newEntity.StorageArea = entity.StorageArea;
                newEntity.Category = entity.Category;
                newEntity.StartIndex = startIndex;
                newEntity.Size = size;
                // The cut-out block starts with no links to siblings. It is wired to its new top
                // and bottom neighbours first, and to the existing chain only after all pieces
                // exist.
                newEntity.UsedSize = 0;
                // 该内存块没有子内存块，最小容量等于可用容量
                newEntity.MinSize = size;
                newEntity.Description = null;
                newEntity.Id = newId;
                // Inserted before any existing row is changed. Per the comment at the top of the
                // method, this keeps the sibling and parent-child updates, which triggers watch,
                // from seeing a half-built chain.
                BlockDbContext.Add(newEntity);

                // 添加游离的上内存块
                MemoryBlockEntity topEntity = null;
                string topId = null;
                // A top block exists only when the cut starts after the original start. In the
                // 100..150 example with a cut at 120, the top block is [100,120) with size 20.
                if(startIndex > entity.StartIndex)
                {
                    log.Debug("添加游离的上内存块");
                    int newStartIndex = entity.StartIndex;
                    // newSize is the gap between the original start and the cut start. It is
                    // always positive here, because the condition above guarantees startIndex >
                    // entity.StartIndex.
                    int newSize = startIndex - entity.StartIndex;
                    topId = System.Guid.NewGuid().ToString();
                    topEntity = new MemoryBlockEntity();
                    topEntity.DataId = null;
                    topEntity.ParentId = entity.ParentId;
                    topEntity.PrevId = null;
                    // The top block is created already pointing forward to the cut-out block. The
                    // back link from the cut-out block is written right after the insert.
                    topEntity.NextId = newId;
                    topEntity.FirstId = null;
                    topEntity.LastId = null;
                    topEntity.BlockType = entity.BlockType;
                    topEntity.StorageArea = entity.StorageArea;
                    topEntity.Category = entity.Category;
                    topEntity.StartIndex = newStartIndex;
                    topEntity.Size = newSize;
                    topEntity.UsedSize = 0;
                    // 该内存块没有子内存块，最小容量等于可用容量
                    topEntity.MinSize = newSize;
                    topEntity.Description = null;
                    topEntity.Id = topId;
                    BlockDbContext.Add(topEntity);

                    newEntity.PrevId = topId;
                    // Both the database row and the in-memory newEntity get the new PrevId. The
                    // in-memory value is not read again in this method.
                    BlockMapper.UpdatePrevId(newId, topId);
                }
                else
                {
                    // 没有上内存块，上内存块就是切出的内存块，只添加一个内存块
                    topEntity = newEntity;
                    topId = newId;
                }

                // 添加游离的下内存块
                MemoryBlockEntity bottomEntity = null;
                string bottomId = null;
                // A bottom block exists only when the cut ends before the original end. In the
                // example the cut ends at 130 against 150, so the bottom block is [130,150) with
                // size 20, and 10 + 20 + 20 matches the original 50.
                if(endIndexCalc1 > endIndexCalc2)
                {
                    log.Debug("添加游离的下内存块");
                    int newStartIndex = endIndexCalc2;
                    int newSize = endIndexCalc1 - endIndexCalc2;
                    bottomId = System.Guid.NewGuid().ToString();
                    bottomEntity = new MemoryBlockEntity();
                    bottomEntity.DataId = null;
                    bottomEntity.ParentId = entity.ParentId;
                    // The bottom block points back to the cut-out block from the start. The
                    // cut-out block's forward link is written after the insert.
                    bottomEntity.PrevId = newId;
                    bottomEntity.NextId = null;
                    bottomEntity.FirstId = null;
                    bottomEntity.LastId = null;
                    bottomEntity.BlockType = entity.BlockType;
                    bottomEntity.StorageArea = entity.StorageArea;
                    bottomEntity.Category = entity.Category;
                    bottomEntity.StartIndex = newStartIndex;
                    bottomEntity.Size = newSize;
                    bottomEntity.UsedSize = 0;
                    // 该内存块没有子内存块，最小容量等于可用容量
                    bottomEntity.MinSize = newSize;
                    bottomEntity.Description = null;
                    bottomEntity.Id = bottomId;
                    BlockDbContext.Add(bottomEntity);

                    newEntity.NextId = bottomId;
                    BlockMapper.UpdateNextId(newId, bottomId);
                }
                else
                {
                    // 没有下内存块，下内存块就是切出的内存块，只添加一个内存块
                    bottomEntity = newEntity;
                    // Without a bottom piece, the cut-out block is the one linked to the right
                    // neighbour or to the parent's LastId.
                    bottomId = newId;
                }

                log.Debug("更新兄弟内存块关系和父子内存块关系");

                // 将上内存块添加到兄弟内存块关系中
                // 原来有左侧兄弟内存块，插入到左侧兄弟内存块之后
                if(prev != null)
                {
                    // The left neighbour and the leftmost new piece are linked in both directions.
                    // This replaces the left neighbour's old NextId, which pointed at the block
                    // being cut.
                    BlockMapper.UpdateNextId(prevId, topId);
                    BlockMapper.UpdatePrevId(topId, prevId);
                }
                // 原来没有左侧兄弟内存块，上内存块成为父内存块的第一个子内存块
                else
                {
                    // The cut block had no left sibling, so the leftmost new piece takes its place
                    // as the parent's first child.
                    BlockMapper.UpdateFirstId(parentId, topId);
                }

                // 原来有右侧兄弟内存块，将下内存块插入到右侧兄弟内存块之前
                if(next != null)
                {
                    // The right neighbour and the rightmost new piece are linked in both
                    // directions. This replaces the right neighbour's old PrevId.
                    BlockMapper.UpdatePrevId(nextId, bottomId);
                    BlockMapper.UpdateNextId(bottomId, nextId);
                }
                // 被切割的内存块是父内存块的最后一个内存块，下内存块成为父内存块的最后一个子内存块
                else
                {
                    // The cut block had no right sibling, so the rightmost new piece becomes the
                    // parent's last child.
                    BlockMapper.UpdateLastId(parentId, bottomId);
                }

                // 被切割的内存块只起到一个切割的作用，不需要保存，已经彻底脱离内存块链条
                log.Debug("删除被切割的内存块");
                // The original row is deleted last, after no sibling or parent column refers to it
                // any more.
                BlockDbContext.DeleteByPrimaryKey(id);

                // Always the middle piece, never the top or bottom remainder.
                result = newId;
            } while (false);

            log.Debug("切出完成");
            return result;
        }

        /// <summary>
        /// 交换两个内存块
        /// </summary>
        /// <param name="param">
        /// 参数JSON对象：
        /// {
        ///     BlockId：非空闲内存块ID
        ///     FreeId：空闲内存块ID
        /// }
        /// </param>
        /// <remarks>
        /// 两个内存块必须具有相同的父内存块，两个内存块必须具有相同的容量
        /// </remarks>
        public void Exchange(JToken param)
        {
            log.Debug("交换内存块...");
            do
            {
                if(param == null)
                {
                    log.Error("无法获取交换内存块的参数");
                    break;
                }

                // BlockId must name a block that holds data. The checks below reject it if its
                // DataId is empty.
                string unusedId = param.Value<string>("BlockId");
                if(string.IsNullOrEmpty(unusedId))
                {
                    log.Error("无法获取需要交换的内存块的ID");
                    break;
                }

                string freeId = param.Value<string>("FreeId");
                if(string.IsNullOrEmpty(freeId))
                {
                    log.Error("无法获取需要交换的空闲内存库的ID");
                    break;
                }

                // 获取非空内存块
                MemoryBlockEntity unused = BlockDbContext.SelectByPrimaryKey(unusedId);
                if(unused == null)
                {
                    log.Error("无法获取ID为“{0}”的内存块", unusedId);
                    break;
                }

                // 获取空闲内存块的Entity
                MemoryBlockEntity free = BlockDbContext.SelectByPrimaryKey(freeId);
                if(free == null)
                {
                    log.Error("无法获取ID为“{0}”的空闲内存块", freeId);
                    break;
                }

                // 检查非空内存块是否为空闲内存块
                string dataId = unused.DataId;
                // The roles are fixed: the BlockId block must be occupied and the FreeId block
                // must be free. Passing them the other way round fails here.
                if(string.IsNullOrEmpty(dataId))
                {
                    log.Error("需要交换的内存块[{0}]不能为空闲内存块", unusedId);
                    break;
                }

                // 检查空闲内存块是否为空闲内存块
                dataId = free.DataId;
                if(!string.IsNullOrEmpty(dataId))
                {
                    log.Error("需要交换的空闲内存块[{0}]不是空闲内存块", freeId);
                    break;
                }

                // 检查两个内存块是否可交换。交换的两个内存块必须具有相同的容量，才能保持交换后地址不变
                int unusedSize = unused.Size;
                int freeSize = free.Size;
                // Equal sizes let the two blocks simply trade StartIndex values. Example: a used
                // block at 200 with Size 16 and a free block at 40 with Size 16 end up at 40 and
                // 200, and every other block keeps its address.
                if (unusedSize != freeSize)
                {
                    log.Error("需要交换的内存块[{0}]的容量[{1}]不等于需要交换的空闲内存块[{2}]的容量{3}",
                                 unusedId, unusedSize, freeId, freeSize);
                    break;
                }

                // 检查内存块的父内存块是否为空
                string unusedParentId = unused.ParentId;
                if(string.IsNullOrEmpty(unusedParentId))
                {
                    log.Error("无法获取需要交换的内存块[{0}]的父项ID", unusedId);
                    break;
                }

                string freeParentId = free.ParentId;
                if(string.IsNullOrEmpty(freeParentId))
                {
                    log.Error("无法获取需要交换的空闲内存块[{0}]的父项ID", freeId);
                    break;
                }

                // 检查内存块是否具有相同的父内存块
                if(unusedParentId != freeParentId)
                {
                    log.Error("需要交换的内存块[{0}]的父项ID[{1}]不等于需要交换的空闲内存块[{2}]的父项ID{3}，不属于同一个父内存块的两个子内存块不能交换",
                                 unusedId, unusedParentId, freeId, freeParentId);
                    break;
                }

                // 获取父内存块的实体
                MemoryBlockEntity parent = BlockDbContext.SelectByPrimaryKey(unusedParentId);
                // The parent is loaded for its FirstId and LastId, which decide below whether the
                // parent's end pointers need to move.
                if(parent == null)
                {
                    log.Error("无法获取ID为“{0}”的父内存块", unusedParentId);
                    break;
                }

                // 获取两个内存块的下一个兄弟内存块的ID
                string unusedNextId = unused.NextId;
                string freeNextId = free.NextId;

                // 检查两个内存块不能是相邻的兄弟内存块
                if(string.IsNullOrEmpty(unusedNextId))
                {
                    // Two children with no next sibling would both claim to be last, so the chain
                    // is treated as broken and nothing is written.
                    if(string.IsNullOrEmpty(freeNextId))
                    {
                        log.Error("逻辑错误：需要交换的内存块[{0}]的下一个兄弟内存块ID和需要交换的空闲内存块[{1}]的下一个兄弟内存块ID不能同时为空", unusedId, freeId);
                        break;
                    }
                }

                // Adjacent blocks are refused because the neighbour updates below would then point
                // a block at itself; for example, unusedNextId would equal freeId and free.PrevId
                // would be set to freeId.
                if (unusedNextId == freeId)
                {
                    log.Error("需要交换的空闲内存块[{0}]不能是需要交换的内存块[{1}]的下一个兄弟内存块，请使用下移内存块的方法", freeId, unusedId);
                    break;
                }

                // The mirror case: the free block sits directly before the occupied one.
                if (freeNextId == unusedId)
                {
                    log.Error("需要交换的内存块[{0}]不能是需要交换的空闲内存块[{1}]的下一个兄弟内存块，请使用上移内存块的方法", unusedId, freeId);
                    break;
                }

                // 获取父内存块的第一个子内存块和最后一个子内存块
                string parentId = parent.FirstId;
                // Despite its name, parentId holds the parent's FirstId, the ID of its first
                // child. It is compared with lastId and with both block IDs below.
                if(string.IsNullOrEmpty(parentId))
                {
                    log.Error("逻辑错误: 无法获取父内存块[{0}]的第一个子内存块的ID", freeParentId);
                    break;
                }
                string lastId = parent.LastId;
                if(string.IsNullOrEmpty(lastId))
                {
                    log.Error("逻辑错误: 无法获取父内存块[{0}]的最后一个子内存块的ID", freeParentId);
                    break;
                }

                // With a single child there is no second sibling to swap with, so equal first and
                // last IDs count as a broken chain.
                if(parentId == lastId)
                {
                    log.Error("逻辑错误: 父内存块[{0}]的第一个子内存块ID[{1}]等于最后一个子内存块ID[{2}]", freeParentId, parentId, lastId);
                    break;
                }

                // 交换两个内存块的兄弟内存块和起始地址
                string unusedPrevId = unused.PrevId;
                string freePrevId = free.PrevId;
                string freeNextId2 = free.NextId;

                // The new links are taken from the entities loaded before any write, so the writes
                // on these lines do not affect the values being swapped in.
                BlockMapper.UpdatePrevId(unusedId, free.PrevId);
                BlockMapper.UpdateNextId(unusedId, free.NextId);
                BlockMapper.UpdateStartIndex(unusedId, free.StartIndex);
                // The free block takes the occupied block's old PrevId, NextId and StartIndex,
                // which were read from the unchanged loaded entity.
                BlockMapper.UpdatePrevId(freeId, unused.PrevId);
                BlockMapper.UpdateNextId(freeId, unused.NextId);
                BlockMapper.UpdateStartIndex(freeId, unused.StartIndex);

                // 更新两侧兄弟内存块对两个内存块的引用
                if(!string.IsNullOrEmpty(unusedPrevId))
                {
                    // Each old neighbour of one block now points to the other block. This is
                    // correct only because the adjacency checks above guarantee the four neighbour
                    // IDs differ from the two swapped IDs.
                    BlockMapper.UpdateNextId(unusedPrevId, freeId);
                }
                if(!string.IsNullOrEmpty(unusedNextId))
                {
                    BlockMapper.UpdatePrevId(unusedNextId, freeId);
                }
                if(!string.IsNullOrEmpty(freePrevId))
                {
                    BlockMapper.UpdateNextId(freePrevId, unusedId);
                }
                if(!string.IsNullOrEmpty(freeNextId2))
                {
                    BlockMapper.UpdatePrevId(freeNextId2, unusedId);
                }

                // 交换内存块与父内存块的父子关系
                if(parentId == unusedId)
                {
                    // When the occupied block was first or last, the free block takes over that
                    // role in the parent. The checks on free below cover the opposite direction; a
                    // block may be both first and last in the parent's view.
                    BlockMapper.UpdateFirstId(unusedParentId, freeId);
                }

                if(lastId == unusedId)
                {
                    BlockMapper.UpdateLastId(unusedParentId, freeId);
                }

                if(parentId == freeId)
                {
                    BlockMapper.UpdateFirstId(freeParentId, unusedId);
                }

                if(lastId == freeId)
                {
                    BlockMapper.UpdateLastId(freeParentId, unusedId);
                }

                // 通知内存管理模块2内存块被释放了
                log.Debug("调用内存管理模块2处理内存块被释放事件");
                // The free block's ID is announced as released and the occupied block's ID as
                // having a changed start. Failures are only logged by the Error callbacks; the
                // database changes above stay in place.
                ServerClient.CreateRequest("/Memory/Block/Event2/Released", freeId).Success(_ => {
                    log.Debug("内存管理模块2成功处理内存块被释放事件");
                }).Error(ex => {
                    log.Error(ex, "内存管理模块2未能成功处理内存块被释放事件");
                }).Request();

                // 通知内存管理模块内存块被移动了
                log.Debug("调用内存管理模块处理内存块移动事件");
                // Only the occupied block is reported as moved, even though the free block's
                // StartIndex changed too.
                ServerClient.CreateRequest("/Memory/Block/Event/StartIndexChanged", unusedId).Success(_ => {
                    log.Debug("内存管理模块成功处理内存块移动事件");
                }).Error(ex => {
                    log.Error(ex, "内存管理模块未能成功处理内存块移动事件");
                }).Request();
            } while (false);

            log.Debug("交换完成");
        }

        /// <summary>
        /// 兄弟内存块上移
        /// </summary>
        /// <param name="param">
        /// 需要上移的内存块的ID
        /// </param>
        public void Up(string param)
        {
            // Up swaps an occupied block with the free block directly before it, so the occupied
            // block moves toward lower addresses. The argument is the bare block ID, not a JSON
            // object.
            log.Debug("上移内存块...");
            do
            {
                if(string.IsNullOrEmpty(param))
                {
                    log.Error("无法获取需要上移的内存块的ID");
                    break;
                }

                // 获取需要上移的内存块实体
                MemoryBlockEntity moveEntity = BlockDbContext.SelectByPrimaryKey(param);
                if(moveEntity == null)
                {
                    log.Error("无法获取ID为“{0}”的内存块", param);
                    break;
                }

                // 获取需要上移的内存块的上一个兄弟内存块的ID
                string prevId = moveEntity.PrevId;
                // An empty PrevId means the block is already first among its siblings, so there is
                // nothing to move into.
                if( string.IsNullOrEmpty(prevId))
                {
                    log.Error("无法获取需要上移的内存块的[{0}]的上一个兄弟内存块的ID", param);
                    break;
                }

                // 获取需要上移的内存块的上一个兄弟内存块的实体
                MemoryBlockEntity prevEntity = BlockDbContext.SelectByPrimaryKey(prevId);
                if(prevEntity == null)
                {
                    log.Error("无法获取ID为“{0}”的内存块", prevId);
                    break;
                }

                // 上移的内存块必须为非空内存块
                string moveUsedId = moveEntity.DataId;
                // Only occupied blocks move up, and only into a free gap, so the block being moved
                // and its left sibling must differ in state.
                if(string.IsNullOrEmpty(moveUsedId))
                {
                    log.Error("需要上移的内存块[{0}]不能是空闲内存块", param);
                    break;
                }

                // 上一个兄弟内存块必须为空闲内存块
                string prevFreeId = prevEntity.DataId;
                if(!string.IsNullOrEmpty(prevFreeId))
                {
                    log.Error("上一个兄弟内存块[{0}]不是空闲内存块", prevId);
                    break;
                }

                // 获取要移动的内存块的父内存块的ID
                string moveParentId = moveEntity.ParentId;
                if( string.IsNullOrEmpty(moveParentId))
                {
                    log.Error("无法获取需要移动的内存块[{0}]的父项ID", param);
                    break;
                }

                // 获取上一个兄弟内存块的父内存块的ID
                string gapParentId = prevEntity.ParentId;
                if( string.IsNullOrEmpty(gapParentId))
                {
                    log.Error("无法获取上一个兄弟内存块[{0}]的父项ID", prevId);
                    break;
                }

                // 不是相同的父内存块的兄弟内存块不能移动
                if( moveParentId != gapParentId)
                {
                    log.Error("逻辑错误：需要移动的内存块[{0}]的父项ID[{1}]不等于上一个兄弟内存块[{2}]的父项ID[{3}]",
                        param, moveParentId, prevId, gapParentId);
                    break;
                }

                // 获取父内存块的实体
                MemoryBlockEntity parent = BlockDbContext.SelectByPrimaryKey(moveParentId);
                if(parent == null)
                {
                    log.Error("无法获取ID为“{0}”的父内存块", moveParentId);
                    break;
                }

                // 父内存块必须存在内存块
                // 移动前父内存块必须存在多个兄弟节点
                string parentFirstId = parent.FirstId;
                if(string.IsNullOrEmpty(parentFirstId))
                {
                    log.Error("逻辑错误: 无法获取父内存块[{0}]的第一个子内存块的ID", moveParentId);
                    break;
                }
                string parentLastId = parent.LastId;
                if(string.IsNullOrEmpty(parentLastId))
                {
                    log.Error("逻辑错误: 无法获取父内存块[{0}]的最后一个子内存块的ID", moveParentId);
                    break;
                }
                // A parent with a single child cannot hold both a moving block and a gap, so equal
                // FirstId and LastId mean the chain data is inconsistent.
                if(parentFirstId == parentLastId)
                {
                    log.Error("逻辑错误: 父内存块[{0}]的第一个子内存块ID[{1}]等于最后一个子内存块ID[{2}]", moveParentId, parentFirstId, parentLastId);
                    break;
                }

                // 需要上移的内存块不能是第一个子内存块
                if(parentFirstId == param)
                {
                    // The first child has no left sibling. Matching FirstId here means the parent
                    // and the sibling links disagree.
                    log.Error("逻辑错误: 父内存块[{0}]的第一个子内存块ID[{1}]等于需要上移的内存块ID[{2}]", moveParentId, parentFirstId, param);
                    break;
                }

                // 上一个兄弟内存块不能是最后一个子内存块
                if(parentLastId == prevId)
                {
                    // The left sibling cannot be last while the moved block follows it, so this
                    // also points to inconsistent links.
                    log.Error("逻辑错误: 父内存块[{0}]的最后一个子内存块ID[{1}]等于上一个兄弟内存块ID[{2}]", moveParentId, parentLastId, prevId);
                    break;
                }

                // 更新两个内存块的兄弟关系
                string moveNewPrevId = prevEntity.PrevId;
                string movePostId = moveEntity.NextId;

                // The moved block takes the free block's old PrevId and StartIndex, and then
                // points forward to the free block.
                BlockMapper.UpdatePrevId(param, prevEntity.PrevId);
                BlockMapper.UpdateNextId(param, prevId);
                BlockMapper.UpdateStartIndex(param, prevEntity.StartIndex);

                BlockMapper.UpdatePrevId(prevId, param);
                BlockMapper.UpdateNextId(prevId, moveEntity.NextId);
                // The free block now follows the moved block directly. Example: free at 100 with
                // Size 30 and moved at 130 with Size 20 end up with the moved block at 100 and the
                // free block at 120, still ending at 150.
                int prevStartIndex = prevEntity.StartIndex + moveEntity.Size;
                BlockMapper.UpdateStartIndex(prevId, prevStartIndex);

                // 原来上一个兄弟内存块的左侧内存块指向上移的内存块
                if(!string.IsNullOrEmpty(moveNewPrevId))
                {
                    // moveNewPrevId and movePostId were read before the writes above. They give
                    // the outer neighbours that must now point at the swapped pair.
                    BlockMapper.UpdateNextId(moveNewPrevId, param);
                }

                // 原来上移的内存块的右侧内存块指向空闲内存块
                if(!string.IsNullOrEmpty(movePostId))
                {
                    // The block that followed the moved one now follows the free block.
                    BlockMapper.UpdatePrevId(movePostId, prevId);
                }

                // 更新第一节点
                if(parentFirstId == prevId)
                {
                    // If the free block was first, the moved block now is.
                    BlockMapper.UpdateFirstId(moveParentId, param);
                }

                // 更新最后一个节点
                if(parentLastId == param)
                {
                    // If the moved block was last, the free block now is, since it sits after it.
                    BlockMapper.UpdateLastId(moveParentId, prevId);
                }

                // 通知内存管理模块2内存块被释放了
                log.Debug("调用内存管理模块2处理内存块被释放事件");
                // The free block keeps its ID but has a new StartIndex; it is reported as
                // released, and the moved block as having a changed start.
                ServerClient.CreateRequest("/Memory/Block/Event2/Released", prevId).Success(_ => {
                    log.Debug("内存管理模块2成功处理内存块被释放事件");
                }).Error(ex => {
                    log.Error(ex, "内存管理模块2未能成功处理内存块被释放事件");
                }).Request();

                // 通知内存管理模块内存块被移动了
                log.Debug("调用内存管理模块处理内存块移动事件");
                ServerClient.CreateRequest("/Memory/Block/Event/StartIndexChanged", param).Success(_ => {
                    log.Debug("内存管理模块成功处理内存块移动事件");
                }).Error(ex => {
                    log.Error(ex, "内存管理模块未能成功处理内存块移动事件");
                }).Request();
            } while (false);

            log.Debug("上移完成");
        }

        /// <summary>
        /// 兄弟内存块下移
        /// </summary>
        /// <param name="param">
        /// 需要下移的内存块的ID
        /// </param>
        public void Down(string param)
        {
            // Down swaps an occupied block with the free block directly after it, so the occupied
            // block moves toward higher addresses. It mirrors Up, with the roles of prev and next
            // exchanged.
            log.Debug("下移内存块...");
            do
            {
                if(string.IsNullOrEmpty(param))
                {
                    log.Error("无法获取需要下移的内存块的ID");
                    break;
                }

                // 获取需要下移的内存块实体
                MemoryBlockEntity moveEntity = BlockDbContext.SelectByPrimaryKey(param);
                if(moveEntity == null)
                {
                    log.Error("无法获取ID为“{0}”的内存块", param);
                    break;
                }

                // 获取需要下移的内存块的下一个兄弟内存块的ID
                string nextId = moveEntity.NextId;
                // An empty NextId means the block is already last among its siblings, so there is
                // no gap to move into.
                if( string.IsNullOrEmpty(nextId))
                {
                    log.Error("无法获取需要下移的内存块的[{0}]的下一个兄弟内存块的ID", param);
                    break;
                }

                // 获取需要下移的内存块的下一个兄弟内存块的实体
                MemoryBlockEntity nextEntity = BlockDbContext.SelectByPrimaryKey(nextId);
                if(nextEntity == null)
                {
                    log.Error("无法获取ID为“{0}”的内存块", nextId);
                    break;
                }

                // 下移的内存块必须为非空内存块
                string moveUsedId = moveEntity.DataId;
                if(string.IsNullOrEmpty(moveUsedId))
                {
                    log.Error("需要下移的内存块[{0}]不能是空闲内存块", param);
                    break;
                }

                // 下一个兄弟内存块必须为空闲内存块
                string nextFreeId = nextEntity.DataId;
                if(!string.IsNullOrEmpty(nextFreeId))
                {
                    log.Error("下一个兄弟内存块[{0}]不是空闲内存块", nextId);
                    break;
                }

                // 获取要移动的内存块的父内存块的ID
                string moveParentId = moveEntity.ParentId;
                if( string.IsNullOrEmpty(moveParentId))
                {
                    log.Error("无法获取需要移动的内存块[{0}]的父项ID", param);
                    break;
                }

                // 获取下一个兄弟内存块的父内存块的ID
                string gapParentId = nextEntity.ParentId;
                if( string.IsNullOrEmpty(gapParentId))
                {
                    log.Error("无法获取下一个兄弟内存块[{0}]的父项ID", nextId);
                    break;
                }

                // 不是相同的父内存块的兄弟内存块不能移动
                if( moveParentId != gapParentId)
                {
                    log.Error("逻辑错误：需要移动的内存块[{0}]的父项ID[{1}]不等于下一个兄弟内存块[{2}]的父项ID[{3}]",
                        param, moveParentId, nextId, gapParentId);
                    break;
                }

                // 获取父内存块的实体
                MemoryBlockEntity parent = BlockDbContext.SelectByPrimaryKey(moveParentId);
                if(parent == null)
                {
                    log.Error("无法获取ID为“{0}”的父内存块", moveParentId);
                    break;
                }

                // 父内存块必须存在内存块
                // 移动前父内存块必须存在多个兄弟节点
                string parentFirstId = parent.FirstId;
                if(string.IsNullOrEmpty(parentFirstId))
                {
                    log.Error("逻辑错误: 无法获取父内存块[{0}]的第一个子内存块的ID", moveParentId);
                    break;
                }
                string parentLastId = parent.LastId;
                if(string.IsNullOrEmpty(parentLastId))
                {
                    log.Error("逻辑错误: 无法获取父内存块[{0}]的最后一个子内存块的ID", moveParentId);
                    break;
                }
                if(parentFirstId == parentLastId)
                {
                    log.Error("逻辑错误: 父内存块[{0}]的第一个子内存块ID[{1}]等于最后一个子内存块ID[{2}]", moveParentId, parentFirstId, parentLastId);
                    break;
                }

                // 下一个兄弟内存块不能是第一个子内存块
                if(parentFirstId == nextId)
                {
                    log.Error("逻辑错误: 父内存块[{0}]的第一个子内存块ID[{1}]等于下一个兄弟内存块ID[{2}]", moveParentId, parentFirstId, nextId);
                    break;
                }

                // 需要下移的内存块不能是最后一个子内存块
                if(parentLastId == param)
                {
                    log.Error("逻辑错误: 父内存块[{0}]的最后一个子内存块ID[{1}]等于需要下移的内存块ID[{2}]", moveParentId, parentLastId, param);
                    break;
                }

                // Both outer neighbours are read from the loaded entities before any write: the
                // block that preceded the moved one, and the block that followed the free one.
                string gapNewPrevId = moveEntity.PrevId;
                string moveNextId = nextEntity.NextId;

                // The moved block now follows the free block and takes over the free block's old
                // NextId.
                BlockMapper.UpdatePrevId(param, nextId);
                BlockMapper.UpdateNextId(param, nextEntity.NextId);
                // Example: moved at 100 with Size 20 and free at 120 with Size 30 give the moved
                // block a new StartIndex of 130 and the free block 100, so both still fit in
                // 100..150.
                int moveStartIndex = moveEntity.StartIndex + nextEntity.Size;
                BlockMapper.UpdateStartIndex(param, moveStartIndex);

                // The free block takes the moved block's old place at the front of the pair,
                // including its old PrevId and StartIndex.
                BlockMapper.UpdatePrevId(nextId, moveEntity.PrevId);
                BlockMapper.UpdateNextId(nextId, param);
                BlockMapper.UpdateStartIndex(nextId, moveEntity.StartIndex);

                // 原来下一个兄弟内存块的右侧内存块指向下移的内存块
                if(!string.IsNullOrEmpty(moveNextId))
                {
                    // The block after the old gap now points back to the moved block.
                    BlockMapper.UpdatePrevId(moveNextId, param);
                }

                // 原来下移的内存块的左侧内存块指向空闲内存块
                if(!string.IsNullOrEmpty(gapNewPrevId))
                {
                    // The block before the moved one now points forward to the free block.
                    BlockMapper.UpdateNextId(gapNewPrevId, nextId);
                }

                //更新第一个节点
                if(parentFirstId == param)
                {
                    // If the moved block was first, the free block, which now sits before it,
                    // takes over as the parent's first child.
                    BlockMapper.UpdateFirstId(moveParentId, nextId);
                }

                //更新最后一个节点
                if(parentLastId == nextId)
                {
                    // If the free block was last, the moved block now is.
                    BlockMapper.UpdateLastId(moveParentId, param);
                }

                // 通知内存管理模块2内存块被释放了
                log.Debug("调用内存管理模块2处理内存块被释放事件");
                // As in Up and Exchange, notification failures are only logged and do not undo the
                // swap written above.
                ServerClient.CreateRequest("/Memory/Block/Event2/Released", nextId).Success(_ => {
                    log.Debug("内存管理模块2成功处理内存块被释放事件");
                }).Error(ex => {
                    log.Error(ex, "内存管理模块2未能成功处理内存块被释放事件");
                }).Request();

                // 通知内存管理模块内存块被移动了
                log.Debug("调用内存管理模块处理内存块移动事件");
                ServerClient.CreateRequest("/Memory/Block/Event/StartIndexChanged", param).Success(_ => {
                    log.Debug("内存管理模块成功处理内存块移动事件");
                }).Error(ex => {
                    log.Error(ex, "内存管理模块未能成功处理内存块移动事件");
                }).Request();
            } while (false);

            log.Debug("下移完成");
        }
    }
}
