/*
 * Keeps global groups in step between two back ends reached through the event bus client. Routes
 * under /Global2 name a group by its name, while routes under /Global key it by data ID and hold
 * the stored record. Each method validates its input, then reads from /Global whatever it needs
 * first, usually the current name. It then sends the /Global2 request before the /Global write.
 * Each Error callback only logs, so a failed request never stops the ones after it, and no method
 * returns a status. Values captured in Success callbacks are read right after Request(), so the
 * code relies on the callback having run before Request() returns.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.CALVOMEX.Service.Impl
{
    /// <summary>
    /// 数据连接[全局分组]服务实现类
    /// </summary>
    [AppService(Name = "DataLinkCALVOMEXGlobalGroup3Service", Type = typeof(IDataLinkCALVOMEXGlobalGroup3Service))]
    public class DataLinkCALVOMEXGlobalGroup3ServiceImpl : IDataLinkCALVOMEXGlobalGroup3Service
    {
        #region 成员变量
        /// <summary>
        /// 日志
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();
        #endregion

        #region 资源引用
        /// <summary>
        /// 事件服务端客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;
        #endregion

        #region 添加全局分组
        /// <summary>
        /// 添加全局分组
        /// </summary>
        /// <param name="param">全局分组数据对象</param>
        public void AddGroup(JToken param)
        {
            // 日志
            log.Debug("添加全局分组...");

            // 获取全局分组名称
            string name = param.Value<string>("Name");

            // 日志
            log.Debug("调用全局变量管理模块添加全局分组");

            // 调用全局变量管理模块添加全局分组
            JToken groupJToken = new JObject();
            // The /Global2 side gets only the name, under the key GroupName, while the whole param
            // goes unchanged to /Global below. For example, param {"Name":"Line1"} sends
            // {"GroupName":"Line1"} here. A missing Name key reads as null and is sent as a null
            // GroupName.
            groupJToken["GroupName"] = name;
            // A failure here is only logged, so the /Global add below still runs.
            ServerClient.CreateRequest("/Global2/AddGroup", groupJToken)
                .Success(responseObject =>
                {
                    // 日志
                    log.Debug("全局变量管理模块成功添加全局分组");
                })
                .Error(ex =>
                {
                    // 日志
                    log.Error(ex, "全局变量管理模块未能成功添加全局分组");
                })
                .Request();

            // 日志
            log.Debug("调用数据库模块添加全局分组");

            // 调用数据库模块添加全局分组
            ServerClient.CreateRequest("/Global/AddGroup", param)
                .Success(responseObject =>
                {
                    // 日志
                    log.Debug("数据库模块成功添加全局分组");
                })
                .Error(ex =>
                {
                    // 日志
                    log.Error(ex, "数据库模块未能成功添加全局分组");
                })
                .Request();

            // 日志
            log.Debug("添加完成");
        }
        #endregion

        #region 修改全局分组
        /// <summary>
        /// 修改全局分组
        /// </summary>
        /// <param name="param">全局分组数据ID、名称</param>
        public void UpdateGroup(JToken param)
        {
            // 日志
            log.Debug("修改全局分组...");

            // 获取全局分组数据ID
            string dataId = param.Value<string>("DataId");
            // The ID and the new name must both be non-empty. If either check fails, the method
            // returns before any request is sent, so neither back end is touched.
            if (string.IsNullOrEmpty(dataId))
            {
                // 日志
                log.Error("无法获取需要修改的全局分组的数据ID");
                log.Debug("修改完成");

                // 返回值
                return;
            }

            // 获取全局分组名称
            string newName = param.Value<string>("Name");
            if (string.IsNullOrEmpty(newName))
            {
                // 日志
                log.Error("全局分组的名称不允许为空");
                log.Debug("修改完成");

                // 返回值
                return;
            }
            
            // 日志
            log.Debug("调用数据库模块获取全局分组");

            // 调用数据库模块获取全局分组
            JToken groupJToken = null;
            // The stored record is read first because /Global2 knows the group only by name, so
            // the old name is needed to rename it there. This read must come before
            // /Global/UpdateGroup at the end, which replaces the stored name.
            ServerClient.CreateRequest("/Global/GetGroupByDataId", dataId)
                .Success(responseObject =>
                {
                    // 日志
                    log.Debug("数据库模块成功获取全局分组");

                    // A reply that is not a JToken leaves groupJToken null, just as an error does.
                    // The null check right after Request() depends on this assignment having
                    // already run.
                    groupJToken = responseObject as JToken;
                })
                .Error(ex =>
                {
                    // 日志
                    log.Error(ex, "数据库模块未能成功获取全局分组");
                })
                .Request();
            // Null here covers a failed read, a null reply and a reply of another type; all end
            // the method with nothing changed.
            if (groupJToken == null)
            {
                // 日志
                log.Error("无法获取需要修改的全局分组[DataId: {0}]", dataId);
                log.Debug("修改完成");

                // 返回值
                return;
            }

            // 获取全局分组名称
            string name = groupJToken.Value<string>("Name");
            // An empty stored name ends the method even when the new name is valid, because
            // /Global2 could not be told which group to rename.
            if (string.IsNullOrEmpty(name))
            {
                // 日志
                log.Error("无法获取全局分组[DataId: {0}]的名称", dataId);
                log.Debug("修改完成");

                // 返回值
                return;
            }

            // 判断名称是否发生变化
            if (name != newName)
            {
                // 日志
                log.Debug("调用全局变量管理模块修改全局分组");

                // 调用全局变量管理模块修改全局分组
                JToken groupJToken2 = new JObject();
                // Example: stored Name "A" and param Name "B" send
                // {"OldGroupName":"A","NewGroupName":"B"}, then update the variables' group name
                // to "B". When the names are equal, this block is skipped and only
                // /Global/UpdateGroup runs.
                groupJToken2["OldGroupName"] = name;
                groupJToken2["NewGroupName"] = newName;
                ServerClient.CreateRequest("/Global2/UpdateGroup", groupJToken2)
                    .Success(responseObject =>
                    {
                        // 日志
                        log.Debug("全局变量管理模块成功修改全局分组");
                    })
                    .Error(ex =>
                    {
                        // 日志
                        log.Error(ex, "全局变量管理模块未能成功修改全局分组");
                    })
                    .Request();

                // 日志
                log.Debug("调用数据库模块修改全局变量的分组名称");

                // 调用数据库模块修改全局变量的分组名称
                JToken variableJToken = new JObject();
                // The variables are keyed by the group's data ID here, not by the old name, and
                // given the new name. This runs even if the /Global2 rename above failed.
                variableJToken["GroupId"] = dataId;
                variableJToken["GroupName"] = newName;
                ServerClient.CreateRequest("/Global/Variable/UpdateGroupName", variableJToken)
                    .Success(responseObject =>
                    {
                        // 日志
                        log.Debug("数据库模块成功修改全局变量的分组名称");
                    })
                    .Error(ex =>
                    {
                        // 日志
                        log.Error(ex, "数据库模块未能成功修改全局变量的分组名称");
                    })
                    .Request();
            }

            // 日志
            log.Debug("调用数据库模块修改全局分组");

            // 调用数据库模块修改全局分组
            ServerClient.CreateRequest("/Global/UpdateGroup", param)
                .Success(responseObject =>
                {
                    // 日志
                    log.Debug("数据库模块成功修改全局分组");
                })
                .Error(ex =>
                {
                    // 日志
                    log.Error(ex, "数据库模块未能成功修改全局分组");
                })
                .Request();

            // 日志
            log.Debug("修改完成");
        }
        #endregion        

        #region 删除全局分组
        /// <summary>
        /// 删除全局分组
        /// </summary>
        /// <param name="param">全局分组数据ID</param>
        public void DeleteGroupByDataId(string param)
        {
            // 日志
            log.Debug("删除全局分组...");

            // 获取全局分组数据ID
            string dataId = param;
            // param is the data ID itself. A null or empty ID returns before any request.
            if (string.IsNullOrEmpty(dataId))
            {
                // 日志
                log.Error("无法获取需要删除的全局分组的数据ID");
                log.Debug("删除完成");

                // 返回值
                return;
            }

            // 日志
            log.Debug("调用数据库模块获取需要删除的全局分组");
            
            // 调用数据库模块获取需要删除的全局分组
            JToken groupJToken = null;
            // The name must be read before the group record is deleted at the end, since /Global2
            // deletes by name and the name is gone afterwards.
            ServerClient.CreateRequest("/Global/GetGroupByDataId", dataId)
                .Success(responseObject =>
                {
                    // 日志
                    log.Debug("数据库模块成功获取需要删除的全局分组");

                    // A reply that is not a JToken counts as not found, just like an error.
                    groupJToken = responseObject as JToken;
                })
                .Error(ex =>
                {
                    // 日志
                    log.Error(ex, "数据库模块未能成功获取需要删除的全局分组");
                })
                .Request();
            // With no record, the method stops, so neither the /Global2 group nor the variables
            // are deleted.
            if (groupJToken == null)
            {
                // 日志
                log.Error("无法获取需要删除的全局分组[DataId: {0}]", dataId);
                log.Debug("删除完成");

                // 返回值
                return;
            }

            // 获取全局分组名称
            string name = groupJToken.Value<string>("Name");
            // An empty stored name also stops everything, including the variable deletion, even
            // though that request needs only the data ID.
            if (string.IsNullOrEmpty(name))
            {
                // 日志
                log.Error("无法获取全局分组[DataId: {0}]的名称", dataId);
                log.Debug("删除完成");

                // 返回值
                return;
            }

            // 日志
            log.Debug("调用全局变量管理模块删除全局分组");

            // 调用全局变量管理模块删除全局分组
            JToken groupJToken2 = new JObject();
            // The order is the /Global2 group by name, then the group's variables by data ID, then
            // the group record by data ID. Each error is only logged, so later steps still run
            // after an earlier one fails.
            groupJToken2["GroupName"] = name;
            ServerClient.CreateRequest("/Global2/DeleteGroup", groupJToken2)
                .Success(responseObject =>
                {
                    // 日志
                    log.Debug("全局变量管理模块成功删除全局分组");
                })
                .Error(ex =>
                {
                    // 日志
                    log.Error(ex, "全局变量管理模块未能成功删除全局分组");
                })
                .Request();

            // 日志
            log.Debug("调用数据库模块删除全局变量列表");

            // 调用数据库模块删除全局变量列表
            ServerClient.CreateRequest("/Global/DeleteVariableList", dataId)
                .Success(responseObject =>
                {
                    // 日志
                    log.Debug("数据库模块成功删除全局变量列表");
                })
                .Error(ex =>
                {
                    // 日志
                    log.Error(ex, "数据库模块未能成功删除全局变量列表");
                })
                .Request();

            // 日志
            log.Debug("调用数据库模块删除全局分组");

            // 调用数据库模块删除全局分组
            ServerClient.CreateRequest("/Global/DeleteGroupByDataId", dataId)
                .Success(responseObject =>
                {
                    // 日志
                    log.Debug("数据库模块成功删除全局分组");
                })
                .Error(ex =>
                {
                    // 日志
                    log.Error(ex, "数据库模块未能成功删除全局分组");
                })
                .Request();

            // 日志
            log.Debug("删除完成");
        }
        #endregion
        
        #region 清空全局分组
        /// <summary>
        /// 清空全局分组
        /// </summary>
        /// <param name="param">全局分组数据ID</param>
        public void ClearGroupByDataId(string param)
        {
            // 日志
            log.Debug("清空全局分组...");

            // 获取全局分组数据ID
            string dataId = param;
            // Validation and lookup match DeleteGroupByDataId: an empty ID, a missing record or an
            // empty name ends the method with nothing changed.
            if (string.IsNullOrEmpty(dataId))
            {
                // 日志
                log.Error("无法获取需要清空的全局分组的数据ID");
                log.Debug("清空完成");

                // 返回值
                return;
            }

            // 日志
            log.Debug("调用数据库模块获取需要清空的全局分组");

            // 调用数据库模块获取需要清空的全局分组
            JToken groupJToken = null;
            ServerClient.CreateRequest("/Global/GetGroupByDataId", dataId)
                .Success(responseObject =>
                {
                    // 日志
                    log.Debug("数据库模块成功获取需要清空的全局分组");

                    // A reply that is not a JToken leaves groupJToken null, and the method stops
                    // at the check below.
                    groupJToken = responseObject as JToken;
                })
                .Error(ex =>
                {
                    // 日志
                    log.Error(ex, "数据库模块未能成功获取需要清空的全局分组");
                })
                .Request();
            if (groupJToken == null)
            {
                // 日志
                log.Error("无法获取需要清空的全局分组[DataId: {0}]", dataId);
                log.Debug("清空完成");

                // 返回值
                return;
            }

            // 获取全局分组名称
            string name = groupJToken.Value<string>("Name");
            // An empty name stops before /Global2 is asked to clear the group, so the variables
            // also stay.
            if (string.IsNullOrEmpty(name))
            {
                // 日志
                log.Error("无法获取全局分组[DataId: {0}]的名称", dataId);
                log.Debug("清空完成");

                // 返回值
                return;
            }

            // 日志
            log.Debug("调用全局变量管理模块清空全局分组");

            // 调用全局变量管理模块清空全局分组
            JToken groupJToken2 = new JObject();
            // Unlike DeleteGroupByDataId, no /Global/DeleteGroupByDataId follows. The group record
            // and its data ID remain, while /Global2 clears the group by name and /Global deletes
            // its variables.
            groupJToken2["GroupName"] = name;
            ServerClient.CreateRequest("/Global2/ClearGroup", groupJToken2)
                .Success(responseObject =>
                {
                    // 日志
                    log.Debug("全局变量管理模块成功清空全局分组");
                })
                .Error(ex =>
                {
                    // 日志
                    log.Error(ex, "全局变量管理模块未能成功清空全局分组");
                })
                .Request();

            // 日志
            log.Debug("调用数据库模块删除全局变量列表");

            // 调用数据库模块删除全局变量列表
            ServerClient.CreateRequest("/Global/DeleteVariableList", dataId)
                .Success(responseObject =>
                {
                    // 日志
                    log.Debug("数据库模块成功删除全局变量列表");
                })
                .Error(ex =>
                {
                    // 日志
                    log.Error(ex, "数据库模块未能成功删除全局变量列表");
                })
                .Request();

            // 日志
            log.Debug("清空完成");
        }
        #endregion

        #region 删除全局分组列表
        /// <summary>
        /// 删除全局分组列表
        /// </summary>
        public void DeleteGroupList()
        {
            // 日志
            log.Debug("删除全局分组列表...");

            // 日志
            log.Debug("调用数据库模块获取全局分组列表");

            // 调用数据库模块获取全局分组列表
            JArray groupJArray = null;
            // The null argument asks for the full list. A failed read or a reply that is not a
            // JArray leaves groupJArray null.
            ServerClient.CreateRequest("/Global/GetGroupList", null)
                .Success(responseObject =>
                {
                    // 日志
                    log.Debug("数据库模块成功获取全局分组列表");

                    groupJArray = responseObject as JArray;
                })
                .Error(ex =>
                {
                    // 日志
                    log.Error(ex, "数据库模块未能成功获取全局分组列表");
                })
                .Request();
            // A null or empty list skips every request below, so the variable clear and the list
            // delete do not run either.
            if (groupJArray != null && groupJArray.Count > 0)
            {
                // 遍历每个全局分组
                foreach (JToken groupJToken in groupJArray)
                {
                    // 获取全局分组数据ID、名称
                    string dataId = groupJToken.Value<string>("DataId");
                    // DataId is used only in the log message. A group without a name is skipped
                    // for /Global2 only, and /Global/DeleteGroupList after the loop still removes
                    // it, since that call takes no per-group argument.
                    string name = groupJToken.Value<string>("Name");
                    if (string.IsNullOrEmpty(name))
                    {
                        // 日志
                        log.Error("无法获取全局分组[DataId: {0}]的名称", dataId);

                        // 继续处理下一个
                        continue;
                    }

                    // 日志
                    log.Debug("调用全局变量管理模块删除全局分组");

                    // 调用全局变量管理模块删除全局分组
                    JToken groupJToken2 = new JObject();
                    groupJToken2["GroupName"] = name;
                    // One /Global2 request is sent per named group. For example, three groups with
                    // one unnamed give two requests. A failure is logged and the loop goes on to
                    // the next group.
                    ServerClient.CreateRequest("/Global2/DeleteGroup", groupJToken2)
                        .Success(responseObject =>
                        {
                            // 日志
                            log.Debug("全局变量管理模块成功删除全局分组");
                        })
                        .Error(ex =>
                        {
                            // 日志
                            log.Error(ex, "全局变量管理模块未能成功删除全局分组");
                        })
                        .Request();
                }

                // 日志
                log.Debug("调用数据库模块清空全局变量列表");

                // 调用数据库模块清空全局变量列表
                ServerClient.CreateRequest("/Global/ClearVariableList", null)
                    .Success(responseObject =>
                    {
                        // 日志
                        log.Debug("数据库模块成功清空全局变量列表");
                    })
                    .Error(ex =>
                    {
                        // 日志
                        log.Error(ex, "数据库模块未能成功清空全局变量列表");
                    })
                    .Request();

                // 日志
                log.Debug("调用数据库模块删除全局分组列表");

                // 调用数据库模块删除全局分组列表
                ServerClient.CreateRequest("/Global/DeleteGroupList", null)
                    .Success(responseObject =>
                    {
                        // 日志
                        log.Debug("数据库模块成功删除全局分组列表");
                    })
                    .Error(ex =>
                    {
                        // 日志
                        log.Error(ex, "数据库模块未能成功删除全局分组列表");
                    })
                    .Request();
            }

            // 日志
            log.Debug("删除完成");
        }
        #endregion
    }
}
