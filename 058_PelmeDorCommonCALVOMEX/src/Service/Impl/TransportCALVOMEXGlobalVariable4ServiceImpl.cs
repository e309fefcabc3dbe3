/*
 * Refreshes the global variable manager's table and writes the IDs it assigns back to the database
 * module. Each of the three methods builds a JArray of group objects through the group data-link
 * service: all groups, one group by DataId, or several groups from a DataId list. It posts that
 * array to /Global2/RefreshVariableList, reads the reply as a map from variable DataId to new ID,
 * and sends one /Global/UpdateVariableId request per entry. Missing or empty results end a method
 * early; failures are only logged, and nothing is returned to the caller.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PelmeDor.Common.CALVOMEX.Service.Impl
{
    /// <summary>
    /// 全局变量传输服务实现
    /// </summary>
    [AppService(Name = "TransportCALVOMEXGlobalVariable4Service", Type = typeof(ITransportCALVOMEXGlobalVariable4Service))]
    public class TransportCALVOMEXGlobalVariable4ServiceImpl : ITransportCALVOMEXGlobalVariable4Service
    {
        #region 作业

        /// <summary>
        /// 事件服务客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;
        /// <summary>
        /// 全局变量分组数据链接服务
        /// </summary>
        [AppResource("DataLinkCALVOMEXGlobalGroup4Service")]
        public IDataLinkCALVOMEXGlobalGroup4Service GroupService;

        #endregion
        #region 日志器

        /// <summary>
        /// 日志器对象
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        #endregion
        #region 操作

        /// <summary>
        /// 刷新全局变量表
        /// </summary>
        public void RefreshVariableList()
        {
            log.Debug("刷新全局变量表...");
            // The loop body runs exactly once; each break skips every remaining step and lands on
            // the closing log call.
            do
            {
                //获取作业内容
                JArray groupJArray = GroupService.GetGroupList();
                // GetGroupList returns null for a failed or empty group query, so this is the
                // normal exit when there is nothing to refresh.
                if (groupJArray == null)
                {
                    break;
                }
                // Also guards against an empty array, which would otherwise send an empty refresh
                // to the manager.
                if (groupJArray.Count < 1)
                {
                    break;
                }
                //调用全局变量管理模块刷新全局变量表
                log.Debug("调用全局变量管理模块刷新全局变量表");
                JToken varibleIdListJToken = null;
                // All groups go to the manager in one request; the reply is read below as a JSON
                // object mapping each variable DataId to the ID the manager assigned.
                ServerClient.CreateRequest("/Global2/RefreshVariableList", groupJArray)
                    .Success((output) =>
                    {
                        log.Debug("全局变量管理模块成功刷新全局变量表");
                        // Only a JToken reply is kept; on error the variable stays null and
                        // nothing is written back to the database.
                        varibleIdListJToken = output as JToken;
                    })
                    .Error((error) =>
                    {
                        log.Error(error, "全局变量管理模块未能成功刷新全局变量表");
                    })
                    .Request();
                if (varibleIdListJToken == null)
                {
                    break;
                }
                // ToObject throws if the reply is not an object whose values convert to int, such
                // as an array; the exception is not caught in this method.
                Dictionary<string, int> varibleIdList = varibleIdListJToken.ToObject<Dictionary<string, int>>();
                if (varibleIdList == null)
                {
                    break;
                }
                // An empty map means there are no IDs to write back.
                if (varibleIdList.Count < 1)
                {
                    break;
                }
                // Each entry gets its own request, in dictionary order. A failed update is logged
                // by its Error handler and the loop goes on, so the database can end with some IDs
                // changed and others not.
                foreach (string dataId in varibleIdList.Keys)
                {
                    int variableId = varibleIdList[dataId];
                    //调用数据库模块修改全局变量的ID
                    log.Debug("调用数据库模块修改全局变量的ID");
                    // For a reply of {"v1": 12}, this sends {"DataId": "v1", "VariableId": 12} to
                    // the database module.
                    JToken updateJToken = new JObject();
                    updateJToken["DataId"] = dataId;
                    updateJToken["VariableId"] = variableId;
                    ServerClient.CreateRequest("/Global/UpdateVariableId", updateJToken)
                        .Success((output) =>
                        {
                            log.Debug("数据库模块成功修改全局变量的ID");
                        })
                        .Error((error) =>
                        {
                            log.Error(error, "数据库模块未能成功修改全局变量的ID");
                        })
                        .Request();

                }
            } while (false);
            log.Debug("刷新完成");
        }

        /// <summary>
        /// 根据数据ID刷新全局变量表
        /// </summary>
        /// <param name="param">参数</param>
        public void RefreshVariableListByGroupId(string param)
        {
            log.Debug("刷新全局变量表...");
            do
            {
                //检查参数
                if (string.IsNullOrEmpty(param))
                {
                    // A null or empty DataId is rejected before any request is sent.
                    log.Error("无法获取需要刷新的全局分组的数据ID");
                    break;
                }
                //获取全局分组
                log.Debug("调用数据库模块获取需要刷新的全局分组");
                JToken groupJToken = null;
                // The raw group row is fetched by DataId; GetGroup then reads its DataId and Name
                // and builds the same group object the full refresh produces.
                ServerClient.CreateRequest("/Global/GetGroupByDataId", param)
                    .Success((output) =>
                    {
                        log.Debug("数据库模块成功获取需要刷新的全局分组");
                        groupJToken = output as JToken;
                    })
                    .Error((error) =>
                    {
                        log.Error(error, "数据库模块未能成功获取需要刷新的全局分组");
                    })
                    .Request();
                // A failed lookup, or an output that is not a JToken, ends the refresh here.
                if (groupJToken == null)
                {
                    log.Error("无法获取需要刷新的全局分组");
                    break;
                }
                JToken groupJson = GroupService.GetGroup(groupJToken);
                if (groupJson == null)
                {
                    break;
                }
                //获取作业内容
                JArray groupJArray = new JArray();
                // A one-element array gives the manager request the same shape as the full
                // refresh.
                groupJArray.Add(groupJson);
                //调用全局变量管理模块刷新全局变量表
                log.Debug("调用全局变量管理模块刷新全局变量表");
                JToken varibleIdListJToken = null;
                // From here on the steps match RefreshVariableList: one manager request, then one
                // ID update per returned DataId.
                ServerClient.CreateRequest("/Global2/RefreshVariableList", groupJArray)
                    .Success((output) =>
                    {
                        log.Debug("全局变量管理模块成功刷新全局变量表");
                        varibleIdListJToken = output as JToken;
                    })
                    .Error((error) =>
                    {
                        log.Error(error, "全局变量管理模块未能成功刷新全局变量表");
                    })
                    .Request();
                if (varibleIdListJToken == null)
                {
                    break;
                }
                Dictionary<string, int> varibleIdList = varibleIdListJToken.ToObject<Dictionary<string, int>>();
                if (varibleIdList == null)
                {
                    break;
                }
                if (varibleIdList.Count < 1)
                {
                    break;
                }
                foreach (string dataId in varibleIdList.Keys)
                {
                    int variableId = varibleIdList[dataId];
                    //调用数据库模块修改全局变量的ID
                    log.Debug("调用数据库模块修改全局变量的ID");
                    JToken updateJToken = new JObject();
                    updateJToken["DataId"] = dataId;
                    updateJToken["VariableId"] = variableId;
                    ServerClient.CreateRequest("/Global/UpdateVariableId", updateJToken)
                        .Success((output) =>
                        {
                            log.Debug("数据库模块成功修改全局变量的ID");
                        })
                        .Error((error) =>
                        {
                            log.Error(error, "数据库模块未能成功修改全局变量的ID");
                        })
                        .Request();

                }
            } while (false);
            log.Debug("刷新完成");
        }

        /// <summary>
        /// 根据数据ID列表刷新全局变量表
        /// </summary>
        /// <param name="param">参数</param>
        public void RefreshVariableListByGroupIdList(JArray param)
        {
            log.Debug("刷新全局变量表...");
            do
            {
                //检查参数
                if (param == null)
                {
                    // A null or empty DataId list ends the refresh before any request.
                    break;
                }
                if (param.Count < 1)
                {
                    break;
                }
                // Each element is converted to a string; an element that is an object or an array
                // makes ToObject throw.
                List<string> groupIdList = param.ToObject<List<string>>();
                if (groupIdList == null)
                {
                    break;
                }
                if (groupIdList.Count < 1)
                {
                    break;
                }
                JArray groupArray = new JArray();
                // Groups are fetched one DataId at a time; duplicates are not removed, so a
                // repeated DataId adds the same group twice.
                foreach (string groupId in groupIdList)
                {
                    //获取全局分组
                    log.Debug("调用数据库模块获取需要刷新的全局分组");
                    JToken groupJToken = null;
                    ServerClient.CreateRequest("/Global/GetGroupByDataId", groupId)
                        .Success((output) =>
                        {
                            log.Debug("数据库模块成功获取需要刷新的全局分组");
                            groupJToken = output as JToken;
                        })
                        .Error((error) =>
                        {
                            log.Error(error, "数据库模块未能成功获取需要刷新的全局分组");
                        })
                        .Request();
                    if (groupJToken == null)
                    {
                        log.Error("无法获取需要刷新的全局分组");
                        // A group that can't be fetched is logged and skipped, so the others are
                        // still refreshed.
                        continue;
                    }
                    JToken groupJson = GroupService.GetGroup(groupJToken);
                    if (groupJson == null)
                    {
                        continue;
                    }
                    groupArray.Add(groupJson);
                }
                // If every lookup failed, nothing is sent to the manager.
                if (groupArray.Count < 1)
                {
                    break;
                }
                //调用全局变量管理模块刷新全局变量表
                log.Debug("调用全局变量管理模块刷新全局变量表");
                JToken varibleIdListJToken = null;
                // For example, three DataIds with one unknown send an array of two groups in this
                // single request.
                ServerClient.CreateRequest("/Global2/RefreshVariableList", groupArray)
                    .Success((output) =>
                    {
                        log.Debug("全局变量管理模块成功刷新全局变量表");
                        varibleIdListJToken = output as JToken;
                    })
                    .Error((error) =>
                    {
                        log.Error(error, "全局变量管理模块未能成功刷新全局变量表");
                    })
                    .Request();
                if (varibleIdListJToken == null)
                {
                    break;
                }
                Dictionary<string, int> varibleIdList = varibleIdListJToken.ToObject<Dictionary<string, int>>();
                if (varibleIdList == null)
                {
                    break;
                }
                if (varibleIdList.Count < 1)
                {
                    break;
                }
                // Write-back works as in the other two methods: one UpdateVariableId request per
                // returned entry, with failures only logged.
                foreach (string dataId in varibleIdList.Keys)
                {
                    int variableId = varibleIdList[dataId];
                    //调用数据库模块修改全局变量的ID
                    log.Debug("调用数据库模块修改全局变量的ID");
                    JToken updateJToken = new JObject();
                    updateJToken["DataId"] = dataId;
                    updateJToken["VariableId"] = variableId;
                    ServerClient.CreateRequest("/Global/UpdateVariableId", updateJToken)
                        .Success((output) =>
                        {
                            log.Debug("数据库模块成功修改全局变量的ID");
                        })
                        .Error((error) =>
                        {
                            log.Error(error, "数据库模块未能成功修改全局变量的ID");
                        })
                        .Request();

                }
            } while (false);
            // Reached on every path, including each early break.
            log.Debug("刷新完成");
        }

        #endregion
    }
}
