/*
 * Manages boolean areas, which are Variable-type child blocks of a memory group with no data ID
 * and Size 8, and into which single boolean variables of size 1 are placed. AppendVariable asks
 * MemoryBooleanService for an area under the parent that still has room, creates one through
 * AppendGroup when none is found, then asks the memory management module over ServerClient to
 * append the variable into it. AppendGroup writes the new area directly with BlockDbContext and
 * BlockMapper, linking it as the group's last child. DeleteVariable removes a variable through the
 * same module and deletes its area once no children are left.
 */
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using PelmeDor.Common.TMMM.Dao;
using PelmeDor.Common.TMMM.Entity;

namespace PelmeDor.Common.TMMM.Service.Impl
{
    /// <summary>
    /// 布尔区之后操作服务实现类
    /// </summary>
    [AppService(Name = "MemoryBoolean" +
                       "ActionService", 
        Type = typeof(IMemoryBooleanActionService))]
    public class MemoryBooleanActionServiceImpl : IMemoryBooleanActionService
    {
        /// <summary>
        /// 日志对象
        /// </summary>
        private static NLog.Logger log = LogManager.GetCurrentClassLogger();
        
        /// <summary>
        /// 客户端接口
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 内存块数据对象
        /// </summary>
        [AppResource("MemoryBlockDbContext")]
        public MemoryBlockDbContext BlockDbContext;

        /// <summary>
        /// 内存块数据映射
        /// </summary>
        [AppResource("MemoryBlockMapper")]
        public IMemoryBlockMapper BlockMapper;
        
        /// <summary>
        /// 布尔区服务
        /// </summary>
        [AppResource("MemoryBooleanService")]
        public IMemoryBooleanService BlockService;
        
        /// <summary>
        /// 内存布尔变量不足，自动追加指定内存分组内的布尔区
        /// </summary>
        /// <param name="param">需追加布尔区的父项ID</param>
        /// <returns>新布尔区ID</returns>
        public string AppendGroup(string param)
        {
            // Every failure path only logs and leaves the result null, so a null return is the
            // caller's only sign that no area was created.
            log.Debug("追加布尔区...");

            // 返回值
            string dataStorageAreaBlockId = null;

            // 参数有效性检查
            if (string.IsNullOrEmpty(param))
            {
                log.Error("无法获取需要追加布尔区的父项ID");
            }
            else
            {
                // 获取父项内存块
                MemoryBlockEntity parent = BlockDbContext.SelectByPrimaryKey(param);
                if (parent == null)
                {
                    log.Error("无法获取ID为“{0}”的父内存块", param);
                }
                else
                {
                    // 检查父项类型
                    string parentType = parent.BlockType;
                    if (string.IsNullOrEmpty(parentType))
                    {
                        log.Error("无法获取父内存块[{0}]的内存块类型", param);
                    }
                    else if (MemoryBlockTypeEnum.Group.Equals(parentType))
                    {
                        // 父项为内存分组
                        // 是否可以继续追加
                        bool canAppend = true;

                        // 检查父项尺寸，若内的内存块不足，则通知内存管理模块处理内存不足事件
                        int size = parent.Size - parent.UsedSize;
                        // Free space is Size minus UsedSize, and a new area needs 8; for Size 20
                        // and UsedSize 16 there are 4 free, so the event asks for 8 - 4 = 4 more.
                        if (size < 8)
                        {
                            int newSize = 8 - size;
                            log.Debug("调用内存管理模块处理内存溢出事件");
                            bool eventResult = false;
                            // The event carries the group ID and the missing amount; the Success
                            // callback casts the reply object to bool.
                            JToken eventParam = new JObject();
                            eventParam["BlockId"] = param;
                            eventParam["Size"] = newSize;
                            ServerClient.CreateRequest("/Memory/Block/Event/OutOfMemory", eventParam)
                                .Success(
                                    delegate(object eventResultObject)
                                    {
                                        log.Debug("内存管理模块成功处理内存溢出事件");
                                        eventResult = (bool) eventResultObject;
                                    }
                                )
                                .Error(
                                    delegate(Exception ex)
                                    {
                                        log.Error(ex, "内存管理模块未能成功处理内存溢出事件");
                                    }
                                )
                                .Request();
                            // eventResult stays false unless the Success callback has set it to
                            // true by this point, so an error reply or a false reply stops the
                            // append.
                            if (!eventResult)
                            {
                                log.Warn("内存溢出");
                                canAppend = false;
                            }
                            else
                            {
                                // The parent is read again because handling the event may change
                                // the stored row, and the later UsedSize update uses this fresh
                                // copy.
                                log.Debug("重新获取父内存块");
                                parent = null;
                                parent = BlockDbContext.SelectByPrimaryKey(param);
                                if (parent == null)
                                {
                                    log.Error("无法获取ID为“{0}”的父内存块", param);
                                    canAppend = false;
                                }
                            }
                        }

                        // 获取最后一个子内存块
                        string parentFirstId = null;
                        // These stay null when canAppend is false; lastChild also stays null when
                        // the group has no LastId, which leaves the new area at start index 0.
                        string parentLastId = null;
                        MemoryBlockEntity lastChild = null;
                        if (canAppend)
                        {
                            parentFirstId = parent.FirstId;
                            parentLastId = parent.LastId;

                            // 若为离散内存且已分配子内存块，则不允许追加
                            if (string.IsNullOrEmpty(parentLastId))
                            {
                                // A group with no LastId is accepted only while it has no children
                                // at all; children under an empty LastId mark a discrete group,
                                // which cannot take an appended area.
                                int childrenCount = 0;
                                childrenCount = BlockDbContext.CountByWhere("parent_id = '" + param.Replace("'", "''") + "'");
                                if (childrenCount > 0)
                                {
                                    log.Error("离散内存分组[{0}]不允许追加子内存块", param);
                                    canAppend = false;
                                }
                            }
                            else
                            {
                                // The last child is loaded because its StartIndex and Size decide
                                // where the new area begins.
                                lastChild = BlockDbContext.SelectByPrimaryKey(parentLastId);
                                if (lastChild == null)
                                {
                                    log.Error("无法获取父内存块[{0}]的最后一个子内存块[{1}]", param, parentLastId);
                                    canAppend = false;
                                }
                            }
                        }

                        if (canAppend)
                        {
                            // 设置内存块基本信息
                            log.Debug("添加游离内存块");
                            // The new area is a Variable with no data ID, Size and MinSize 8 and
                            // UsedSize 0, matching what the area lookup in MemoryBooleanService
                            // searches for, and it copies the group's storage area and category so
                            // that lookup's matching conditions also hold.
                            MemoryBlockEntity dataStorageArea = new MemoryBlockEntity();
                            string dataStorageAreaId = Guid.NewGuid().ToString();
                            dataStorageArea.Id = dataStorageAreaId;
                            dataStorageArea.DataId = null;
                            dataStorageArea.ParentId = param;
                            dataStorageArea.PrevId = null;
                            dataStorageArea.NextId = null;
                            dataStorageArea.FirstId = null;
                            dataStorageArea.LastId = null;
                            dataStorageArea.BlockType = MemoryBlockTypeEnum.Variable;
                            dataStorageArea.StorageArea = parent.StorageArea;
                            dataStorageArea.Category = parent.Category;
                            dataStorageArea.StartIndex = 0;
                            dataStorageArea.MinSize = 8;
                            dataStorageArea.Size = 8;
                            dataStorageArea.UsedSize = 0;
                            // An empty description on the group is stored as null on the area.
                            if (string.IsNullOrEmpty(parent.Description))
                            {
                                dataStorageArea.Description = null;
                            }
                            else
                            {
                                dataStorageArea.Description = parent.Description;
                            }
                            // The row is added unlinked first; sibling, start-index and parent
                            // links are written afterwards by separate mapper calls.
                            BlockDbContext.Add(dataStorageArea);
                            
                            // 建立兄弟内存块关系
                            if (lastChild != null)
                            {
                                // 连接前后兄弟
                                log.Debug("建立兄弟内存块关系");
                                // The old last child points forward to the new area and the new
                                // area points back to it, extending the doubly linked sibling
                                // chain.
                                BlockMapper.UpdateNextId(parentLastId, dataStorageAreaId);
                                BlockMapper.UpdatePrevId(dataStorageAreaId, parentLastId);

                                // 设置起始地址
                                int startIndex = lastChild.StartIndex + lastChild.Size;
                                // Example: a last child at StartIndex 16 with Size 8 puts the new
                                // area at 24.
                                BlockMapper.UpdateStartIndex(dataStorageAreaId, startIndex);
                            }
                            
                            // 建立父子内存块关系
                            log.Debug("建立父子内存块关系");
                            // FirstId is set only when the group had no children, while LastId is
                            // always moved to the new area.
                            if (string.IsNullOrEmpty(parentFirstId))
                            {
                                // 第一个子内存块
                                BlockMapper.UpdateFirstId(param, dataStorageAreaId);
                            }
                            BlockMapper.UpdateLastId(param, dataStorageAreaId);
                            
                            // 更新内存块大小
                            int newParentSize = parent.UsedSize + 8;
                            // UsedSize grows by the area's 8 from the parent as last read, so 12
                            // becomes 20.
                            BlockMapper.UpdateUsedSize(param, newParentSize);
                            
                            // 完成
                            dataStorageAreaBlockId = dataStorageAreaId;
                        }
                    }
                    else
                    {
                        // Only groups can hold boolean areas; any other parent type gives a null
                        // result.
                        log.Error("非内存分组[{0}]不能追加布尔区", param);
                    }
                }
            }
            
            log.Debug("追加完成");

            // 返回值
            return dataStorageAreaBlockId;
        }

        /// <summary>
        /// 追加布尔变量到指定内存分组和内存块
        /// </summary>
        /// <param name="param">追加信息</param>
        /// <returns>新布尔变量ID</returns>
        public string AppendVariable(JToken param)
        {
            // Returns null on a missing parameter, a missing ParentId, when no area can be found
            // or created, or when the append request yields no string.
            log.Debug("追加布尔变量...");

            // 返回值
            string variableId = null;

            // 参数有效性检查
            if (param == null)
            {
                log.Error("无法获取追加布尔变量的参数");
            }
            else
            {
                // 判断父项ID
                string parentId = param.Value<string>("ParentId");
                if (string.IsNullOrEmpty(parentId))
                {
                    log.Error("无法获取需要追加布尔变量的父项ID");
                }
                else
                {
                    // 获取父项下的布尔区ID
                    string dataId = BlockService.GetGroupByParentId(parentId);
                    // An existing area is reused while its UsedSize is below 8; only when none
                    // qualifies is a new one appended to the group.
                    if (string.IsNullOrEmpty(dataId))
                    {
                        // 布尔区不存在，自动创建
                        dataId = AppendGroup(parentId);
                    }

                    // AppendGroup can also return null, so the area ID is checked again after it.
                    if (string.IsNullOrEmpty(dataId))
                    {
                        log.Error("无法获取父内存块[{0}]的布尔区", parentId);
                    }
                    else
                    {
                        // 调用内存管理模块追加内存块
                        log.Debug("调用内存管理模块追加内存块");

                        // 参数中无需指定所在储存区，内存块模块会从父内存块中查询得出
                        // 因为参数是可变的，因此不能直接引用参数
                        JToken newMemoryBlockParam = param.DeepClone();
                        // The clone is pointed at the area and fixed as a Variable of size 1,
                        // overriding any ParentId, BlockType or Size the caller supplied; its
                        // other fields pass through.
                        newMemoryBlockParam["ParentId"] = dataId;
                        newMemoryBlockParam["BlockType"] = MemoryBlockTypeEnum.Variable;
                        newMemoryBlockParam["Size"] = 1;
                        ServerClient.CreateRequest("/Memory/Block/Action/Append", newMemoryBlockParam)
                            .Success(
                                delegate(object variableIdObject)
                                {
                                    log.Debug("内存管理模块成功追加内存块");
                                    // The as-cast leaves variableId null when the reply is not a
                                    // string.
                                    variableId = variableIdObject as string;
                                }
                            )
                            .Error(
                                delegate(Exception ex)
                                {
                                    log.Error(ex, "内存管理模块未能成功追加内存块");
                                }
                            )
                            .Request();
                    }
                }
            }
            
            log.Debug("追加完成");

            // 返回值
            return variableId;
        }

        /// <summary>
        /// 删除指定内存分组和内存块上的布尔变量
        /// </summary>
        /// <param name="param">布尔变量ID</param>
        public void DeleteVariable(string param)
        {
            // The block must be a Variable whose parent is a Variable with an empty DataId, that
            // is, a boolean area; anything else is only logged and nothing is deleted.
            log.Debug("删除布尔变量...");

            // 参数有效性检查
            if (string.IsNullOrEmpty(param))
            {
                log.Error("无法获取需要删除的布尔变量的ID");
            }
            else
            {
                // 获取内存块
                MemoryBlockEntity block = BlockDbContext.SelectByPrimaryKey(param);
                if (block == null)
                {
                    log.Error("无法获取ID为“{0}”的内存块", param);
                }
                else
                {
                    // 检查内存块类型和数据对象ID
                    string blockType = block.BlockType;
                    if (string.IsNullOrEmpty(blockType))
                    {
                        log.Error("无法获取内存块[{0}]的内存块类型", param);
                    }
                    else if (!MemoryBlockTypeEnum.Variable.Equals(blockType))
                    {
                        log.Error("内存块[{0}]不是内存变量", param);
                    }
                    else
                    {
                        // 获取布尔区
                        string parentId = block.ParentId;
                        if (string.IsNullOrEmpty(parentId))
                        {
                            log.Error("无法获取内存块[{0}]的父项ID", param);
                        }
                        else
                        {
                            MemoryBlockEntity parent = BlockDbContext.SelectByPrimaryKey(parentId);
                            if (parent == null)
                            {
                                log.Error("无法获取ID为“{0}”的父内存块", parentId);
                            }
                            else
                            {
                                string parentType = parent.BlockType;
                                if (string.IsNullOrEmpty(parentType))
                                {
                                    log.Error("无法获取父内存块[{0}]的内存块类型", parentId);
                                }
                                else if (!MemoryBlockTypeEnum.Variable.Equals(parentType))
                                {
                                    log.Error("父内存块[{0}]不是内存变量", parentId);
                                }
                                else if (!string.IsNullOrEmpty(parent.DataId))
                                {
                                    // A Variable parent carrying a data ID counts as a regular
                                    // variable, not a boolean area, so deletion stops here.
                                    log.Error("父内存块[{0}]不是布尔区", parentId);
                                }
                                else
                                {
                                    // 删除布尔区上的布尔变量
                                    log.Debug("调用内存管理模块删除内存块");
                                    // The variable is removed through the memory management module
                                    // rather than directly in the database.
                                    ServerClient.CreateRequest("/Memory/Block/Action/Delete", param)
                                        .Success(
                                            delegate(object _)
                                            {
                                                log.Debug("内存管理模块成功删除内存块");
                                            }
                                        )
                                        .Error(
                                            delegate(Exception ex)
                                            {
                                                log.Error(ex, "内存管理模块未能成功删除内存块");
                                            }
                                        )
                                        .Request();
                                    
                                    // 删除完所有变量之后，删除掉布尔区
                                    int childrenCount = 0;
                                    // The area's children are counted after the delete request
                                    // whatever its outcome; when none remain, the area emptied by
                                    // this call is deleted too.
                                    childrenCount = BlockDbContext.CountByWhere("parent_id = '" + parentId.Replace("'", "''") + "'");
                                    if (childrenCount < 1)
                                    {
                                        log.Debug("调用内存管理模块删除布尔区");
                                        ServerClient.CreateRequest("/Memory/Block/Action/Delete", parentId)
                                            .Success(
                                                delegate(object _)
                                                {
                                                    log.Debug("内存管理模块成功删除布尔区");
                                                }
                                            )
                                            .Error(
                                                delegate(Exception ex)
                                                {
                                                    log.Error(ex, "内存管理模块未能成功删除布尔区");
                                                }
                                            )
                                            .Request();
                                    }
                                }
                            }
                        }
                    }
                }
            }
            
            // Like the append methods, this reports nothing to the caller; outcomes show only in
            // the log.
            log.Debug("删除完成");
        }
    }
}
