/*
 * Clears a global group found by a data ID. It looks up the group record through the database
 * endpoint and takes its Name. It then asks the global variable module to delete the group and add
 * it back under the same name. Last, it has the database drop the stored variable list for that
 * data ID. Each step runs only after the one before it has produced a usable result, and request
 * failures are logged in the Error callbacks.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;

namespace PelmeDor.Common.CALVOMEX.Service.Impl
{
    [AppService(Name = "DataLinkCALVOMEXGlobalGroupUnsafeService", Type = typeof(IDataLinkCALVOMEXGlobalGroupUnsafeService))]
    public class DataLinkCALVOMEXGlobalGroupUnsafeServiceImpl : IDataLinkCALVOMEXGlobalGroupUnsafeService
    {
        [AppResource]
        public IEventServerClient ServerClient;

        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        public void ClearGroupByDataId(string param)
        {
            log.Debug("清空全局分组...");

            if (string.IsNullOrEmpty(param))
            {
                log.Error("无法获取需要清空的全局分组的数据ID");
            }
            else
            {
                log.Debug("调用数据库模块获取需要清空的全局分组");
                // Starts null and is set only by the Success callback, and it is read right after
                // Request() returns; a failed request or a reply that is not a JToken both leave
                // it null and lead to the error branch below.
                JToken groupJToken = null;
                ServerClient.CreateRequest("/Global/GetGroupByDataId", param)
                    .Success(groupObject => {
                        log.Debug("数据库模块成功获取需要清空的全局分组");
                        groupJToken = groupObject as JToken;
                    })
                    .Error(ex => log.Error(ex, "数据库模块未能成功获取需要清空的全局分组"))
                    .Request();

                if (groupJToken == null)
                {
                    log.Error("无法获取需要清空的全局分组[DataId: {0}]", param);
                }
                else
                {
                    string groupName = groupJToken.Value<string>("Name");
                    if (string.IsNullOrEmpty(groupName))
                    {
                        log.Error("无法获取全局分组[DataId: {0}]的名称", param);
                    }
                    else
                    {
                        log.Debug("调用全局变量管理模块删除全局分组");
                        JToken deleteJToken = new JObject();
                        deleteJToken["GroupName"] = groupName;
                        // The delete and add results are kept in flags because the callbacks
                        // cannot return a value; an error leaves the flag false, and the return
                        // below leaves the method before the completion debug log.
                        bool deleted = false;
                        ServerClient.CreateRequest("/Global2/DeleteGroup", deleteJToken)
                            .Success(_ => { deleted = true; log.Debug("全局变量管理模块成功删除全局分组"); })
                            .Error(ex => log.Error(ex, "全局变量管理模块未能成功删除全局分组"))
                            .Request();
                        if (!deleted)
                        {
                            return;
                        }

                        log.Debug("调用全局变量管理模块添加全局分组");
                        JToken addJToken = new JObject();
                        addJToken["GroupName"] = groupName;
                        bool added = false;
                        ServerClient.CreateRequest("/Global2/AddGroup", addJToken)
                            .Success(_ => { added = true; log.Debug("全局变量管理模块成功添加全局分组"); })
                            .Error(ex => log.Error(ex, "全局变量管理模块未能成功添加全局分组"))
                            .Request();
                        if (!added)
                        {
                            return;
                        }

                        log.Debug("调用数据库模块删除全局变量列表");
                        // Runs only once the delete and re-add above have both succeeded, so the
                        // database list is not removed while the module still holds the old variables.
                        ServerClient.CreateRequest("/Global/DeleteVariableList", param)
                            .Success(_ => log.Debug("数据库模块成功删除全局变量列表"))
                            .Error(ex => log.Error(ex, "数据库模块未能成功删除全局变量列表"))
                            .Request();
                    }
                }
            }

            log.Debug("清空完成");
        }
    }
}
