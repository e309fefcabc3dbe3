/*
 * Adds PROFINET argument groups, and under each group it creates, that group's arguments, via the
 * event server client and the argument service. AddGroupList uses the caller's groups, or when
 * none are given fetches them from the hardware module by TGSDId. It then calls AddGroup for each
 * group with the same parameter. AddGroup resolves a missing group data ID from the GSD parameter
 * record item at the group's GSDIndex and sends the add request. Only when a non-empty group ID
 * comes back does it hand the group's ArgumentList to AddArgumentList, with the new group as
 * parent.
 */
using System;
using System.Linq;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "DataLinkProfiNetArgumentGroupAService", Type = typeof(IDataLinkProfiNetArgumentGroupAService))]
    public class DataLinkProfiNetArgumentGroupAServiceImpl : IDataLinkProfiNetArgumentGroupAService
    {
        // 通信客户端
        [AppResource]
        public IEventServerClient ServerClient;
        // PROFINET参数Ａ服务
        [AppResource("DataLinkProfiNetArgumentAService")]
        public IDataLinkProfiNetArgumentAService ArgumentService;

        /// <summary>
        /// 添加参数分组列表
        /// </summary>
        /// <param name="addGroupListParam">添加参数分组列表的参数</param>
        /// <param name="groupJArray">参数分组</param>
        public void AddGroupList(JToken addGroupListParam, JArray groupJArray)
        {
            log.Debug("添加PROFINET参数分组列表...");
            // A null or empty list means the hardware list is used instead; a failed fetch or a
            // non-JArray result leaves nothing to add.
            if (groupJArray == null || groupJArray.Count < 1)
            {
                var tGsdDataId = addGroupListParam.Value<string>("TGSDId"); // GSD数据ID
                log.Debug("调用硬件模块获取PROFINET参数分组列表");
                ServerClient.CreateRequest("/Hardware/ProfiNet/Argument/GetGroupList", tGsdDataId)
                    .Success(groupListObject =>
                    {
                        log.Debug("硬件模块成功获取PROFINET参数分组列表");
                        groupJArray = groupListObject as JArray;
                    })
                    .Error(ex =>
                    {
                        log.Error(ex, "硬件模块未能成功获取PROFINET参数分组列表");
                    })
                    .Request(); // 发送请求
            }
            if (groupJArray != null && groupJArray.Count > 0)
            {
                foreach (var groupJToken in groupJArray)
                {
                    AddGroup(addGroupListParam, groupJToken); // 添加参数分组
                }
            }
            log.Debug("添加完成");
        }

        /// <summary>
        /// 添加参数分组
        /// </summary>
        /// <param name="addGroupParam">添加参数分组的参数</param>
        /// <param name="groupJToken">参数分组</param>
        /// <returns>参数分组ID</returns>
        public string AddGroup(JToken addGroupParam, JToken groupJToken)
        {
            // Stays null on every failure path, so callers can test the returned ID for null or
            // empty.
            string groupId = null; // 参数分组ID
            log.Debug("添加PROFINET参数分组...");
            var pid = addGroupParam.Value<string>("ParentId"); // PID
            var tGsdDataId = addGroupParam.Value<string>("TGSDId"); // GSD数据ID
            var dataId = groupJToken.Value<string>("TGSDId"); // 数据ID
            var gsdIdxJToken = groupJToken.Value<int>("GSDIndex"); // GSD索引
            // Null when the group has no ArgumentList array; AddArgumentList then fetches the
            // argument list from hardware using the group's data ID.
            JArray argJsonArray = groupJToken["ArgumentList"] as JArray; // 参数JSON数组
            // 获取数据ID
            if (string.IsNullOrEmpty(dataId))
            {
                log.Debug("调用数据库模块获取GSD参数记录数据项");
                JToken itemJToken = null;
                JToken oJParam = new JObject();
                oJParam["ParentId"] = tGsdDataId;
                oJParam["GSDIndex"] = gsdIdxJToken;
                ServerClient.CreateRequest("/Project/GSD/Parameter/Record/Data/GetItemByIndex", oJParam)
                    .Success(itemObject =>
                    {
                        log.Debug("数据库模块成功获取GSD参数记录数据项");
                        itemJToken = itemObject as JToken;
                    })
                    .Error(ex =>
                    {
                        log.Error(ex, "数据库模块未能成功获取GSD参数记录数据项");
                    })
                    .Request(); // 发送请求
                if (itemJToken == null)
                {
                    log.Error("无法获取GSD参数记录数据项");
                    log.Debug("添加完成");
                    return groupId;
                }
                else
                {
                    dataId = itemJToken.Value<string>("Id");
                }
            }
            // 发送请求
            log.Debug("调用数据库模块添加PROFINET参数分组");
            JToken addParam = new JObject(); // 添加参数分组的参数
            addParam["ParentId"] = pid;
            addParam["TGSDId"] = dataId;
            addParam["GSDIndex"] = gsdIdxJToken;
            ServerClient.CreateRequest("/ProfiNet/Argument/AddGroup", addParam)
                .Success(groupIdObject =>
                {
                    log.Debug("数据库模块成功添加PROFINET参数分组");
                    // A result that is not a string also leaves groupId null and is reported below
                    // as a failed add.
                    groupId = groupIdObject as string;
                })
                .Error(ex =>
                {
                    log.Error(ex, "数据库模块未能成功添加PROFINET参数分组");
                })
                .Request(); // 发送请求
            if (string.IsNullOrEmpty(groupId))
            {
                log.Error("无法添加PROFINET参数分组");
            }
            else
            {
                // The new group becomes the parent of its arguments, and the group's data ID
                // becomes their TGSDId, which AddArgument uses as the parent for its offset
                // lookups.
                JToken tParam = new JObject(); // 临时参数
                tParam["ParentId"] = groupId;
                tParam["TGSDId"] = dataId;
                ArgumentService.AddArgumentList(tParam, argJsonArray);
            }
            log.Debug("添加完成");
            return groupId;
        }

        private static NLog.Logger log = LogManager.GetCurrentClassLogger();
    }
}
