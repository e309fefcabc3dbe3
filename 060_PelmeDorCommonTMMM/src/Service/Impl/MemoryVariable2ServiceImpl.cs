/*
 * Reads memory variables and returns each one as a JSON object with Id, DataId, ParentId,
 * StartIndex and Size. It looks first in the local block table through BlockDbContext, and where
 * local data falls short it makes remote requests through ServerClient. A variable block with no
 * DataId is treated as a container: its children are fetched and reported one level up, with their
 * start index shifted by the container's start index. GetVariableList applies this to every child
 * of a parent, and GetVariableByDataId applies the same shift when the found block's parent is
 * such a container, so both methods report matching positions.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.DataBase;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Collections.Generic;
using System.Text;
using PelmeDor.Common.TMMM.Dao;
using PelmeDor.Common.TMMM.Entity;

namespace PelmeDor.Common.TMMM.Service.Impl
{
    /// <summary>
    /// Neither field is assigned in this class. Both must be set before either method runs, since
    /// each method uses BlockDbContext and may use ServerClient.
    /// </summary>
    [AppService(Name = "MemoryVariable2Service", Type = typeof(IMemoryVariable2Service))]
    public class MemoryVariable2ServiceImpl : IMemoryVariable2Service
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("MemoryBlockDbContext")]
        public MemoryBlockDbContext BlockDbContext;

        /// <summary>
        /// Takes a parent block id and returns that parent's variables ordered by start index, then
        /// size. It returns null when the id is empty or nothing is collected, and never returns an
        /// empty array.
        /// </summary>
        public JArray GetVariableList(string param)
        {
            log.Debug("获取内存变量列表...");
            JArray variableJArray = null;
            if (string.IsNullOrEmpty(param))
            {
                log.Error("无法获取需要获取内存变量列表的父项ID");
            }
            else
            {
                // Builds the WHERE text by hand, doubling each single quote, so an id such as a'b
                // becomes a''b and stays inside the literal.
                StringBuilder builder = new StringBuilder("parent_id = '");
                builder.Append(param.Replace("'", "''"));
                builder.Append("' ORDER BY start_index, size");
                List<MemoryBlockEntity> list = BlockDbContext.SelectByWhere(builder.ToString());
                if(list != null && list.Count > 0)
                {
                    variableJArray = new JArray();
                    foreach(MemoryBlockEntity blockEntity in list)
                    {
                        string blockId = blockEntity.Id;
                        string blockType = blockEntity.BlockType;
                        if (string.IsNullOrEmpty(blockType))
                        {
                            log.Error("无法获取内存块[{0}]的内存块类型", blockId);
                            // Stops the whole scan, not just this child. Blocks later in start
                            // order are dropped, though variables already added are still
                            // returned.
                            break;
                        }
                        else if(!blockType.Equals(MemoryBlockTypeEnum.Variable))
                        {
                            log.Error("内存块[{0}]不是内存变量", blockId);
                            // Skips a child that is not a variable; later variables under a mixed
                            // parent are still collected.
                            continue;
                        }
                        else
                        {
                            // A variable with no DataId stands for nested blocks, which are
                            // fetched remotely and listed in its place; the block itself is not
                            // added.
                            string dataId = blockEntity.DataId;
                            if (string.IsNullOrEmpty(dataId))
                            {
                                log.Debug("调用数据库模块获取内存块列表");
                                JArray variableListJArray = null;
                                // The result is read right after Request() returns, so nested
                                // entries are added only if the Success callback has run by then.
                                // An Error leaves the list null, and this block then contributes
                                // nothing.
                                ServerClient.CreateRequest("/Memory/GetBlockListByParentId", blockId)
                                .Success((object variableListObject)=>
                                {
                                    log.Debug("数据库模块成功获取内存块列表");
                                    variableListJArray = variableListObject as JArray;
                                }).Error((Exception ex)=>
                                {
                                    log.Error(ex, "数据库模块未能成功获取内存块列表");
                                }).Request();
                                if(variableListJArray != null && variableListJArray.Count > 0)
                                {
                                    foreach(JToken variableToken in variableListJArray)
                                    {
                                        string id = variableToken.Value<string>("Id");
                                        string dataId2 = variableToken.Value<string>("DataId");
                                        int startIndex = variableToken.Value<int>("StartIndex");
                                        int size = variableToken.Value<int>("Size");
                                        // Converts the nested offset into one relative to the
                                        // queried parent. For example, a child at 4 inside a block
                                        // starting at 100 is reported at 104.
                                        startIndex += blockEntity.StartIndex;
                                        JToken variableJToken = new JObject();
                                        variableJToken["Id"] = id;
                                        variableJToken["DataId"] = dataId2;
                                        // Reports the child under the queried parent rather than
                                        // under the container block, which flattens one level.
                                        variableJToken["ParentId"] = blockEntity.ParentId;
                                        variableJToken["StartIndex"] = startIndex;
                                        variableJToken["Size"] = size;
                                        variableJArray.Add(variableJToken);
                                    }
                                }
                            }
                            else
                            {
                                JToken variableJToken = new JObject();
                                variableJToken["Id"] = blockId;
                                variableJToken["DataId"] = dataId;
                                variableJToken["ParentId"] = blockEntity.ParentId;
                                variableJToken["StartIndex"] = blockEntity.StartIndex;
                                variableJToken["Size"] = blockEntity.Size;
                                variableJArray.Add(variableJToken);
                            }
                        }
                    }
                }
            }
            log.Debug("获取完成");
            if (variableJArray != null && variableJArray.Count > 0)
            {
                return variableJArray;
            }
            return null;
        }

        /// <summary>
        /// Takes a data id and returns one variable object. Any case the local table cannot resolve
        /// falls through to a remote lookup, including an empty id.
        /// </summary>
        public JToken GetVariableByDataId(string param)
        {
            log.Debug("获取内存变量...");
            JToken variableJToken = null;
            if (string.IsNullOrEmpty(param))
            {
                log.Error("无法获取需要获取内存变量的数据ID");
            }
            else
            {
                // Quotes are doubled, as in GetVariableList, before the id is placed in the WHERE
                // literal.
                MemoryBlockEntity entity = BlockDbContext.SelectOneByWhere("data_id = '" + param.Replace("'", "''") + "'");
                if (entity == null)
                {
                    log.Warn("为获取数据ID为“{0}”的内存块", param);
                }
                else
                {
                    string blockId = entity.Id;
                    string blockType = entity.BlockType;
                    if (string.IsNullOrEmpty(blockType))
                    {
                        log.Error("无法获取内存块[{0}]的内存块类型", blockId);
                    }
                    else if(!blockType.Equals(MemoryBlockTypeEnum.Variable))
                    {
                        log.Error("内存块[{0}]不是内存变量", blockId);
                    }
                    else
                    {
                        string parentId = entity.ParentId;
                        if (string.IsNullOrEmpty(parentId))
                        {
                            log.Error("无法获取内存变量[{0}]的父项ID", blockId);
                        }
                        else
                        {
                            MemoryBlockEntity parentEntity = BlockDbContext.SelectByPrimaryKey(parentId);
                            if (parentEntity == null)
                            {
                                log.Error("无法获取ID为“{0}”的父内存块", parentId);
                            }
                            else
                            {
                                string parentBlockType = parentEntity.BlockType;
                                if (string.IsNullOrEmpty(parentBlockType))
                                {
                                    log.Error("无法获取父内存块[{0}]的内存块类型", parentId);
                                }
                                else if(parentBlockType.Equals(MemoryBlockTypeEnum.Variable))
                                {
                                    // Only a nested variable, whose parent is a variable without a
                                    // DataId, is built locally. Any other parent, including a
                                    // variable parent that has a DataId, leaves the result null
                                    // for the remote lookup.
                                    string dataId = parentEntity.DataId;
                                    if (string.IsNullOrEmpty(dataId))
                                    {
                                        // Mirrors GetVariableList: a block at 4 in a parent at 100
                                        // becomes 104, and ParentId becomes the grandparent, so
                                        // both methods agree on position.
                                        int startIndex = parentEntity.StartIndex + entity.StartIndex;
                                        variableJToken = new JObject();
                                        variableJToken["Id"] = blockId;
                                        variableJToken["DataId"] = entity.DataId;
                                        variableJToken["ParentId"] = parentEntity.ParentId;
                                        variableJToken["StartIndex"] = startIndex;
                                        variableJToken["Size"] = entity.Size;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Reached with a null result on every local miss, including a variable whose parent is
            // not a data-less variable. An Error callback leaves the result null.
            if (variableJToken == null)
            {
                log.Debug("调用数据库模块获取内存块");
                // As in GetVariableList, the value is read after Request(), so it is set only if
                // Success has run before Request() returns.
                ServerClient.CreateRequest("/View/Memory/GetBlockByDataId", param)
                .Success((object variableObject)=>
                {
                    log.Debug("数据库模块成功获取内存块");
                    variableJToken = variableObject as JToken;
                })
                .Error((Exception ex)=>
                {
                    log.Error(ex, "数据库模块未能成功获取内存块");
                })
                .Request();
            }
            log.Debug("获取完成");
            return variableJToken;
        }
    }
}
