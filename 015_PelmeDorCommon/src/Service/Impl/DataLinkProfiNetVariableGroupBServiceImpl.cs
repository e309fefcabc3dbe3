/*
 * Removes PROFINET variable groups together with their variables and memory. DeleteGroupList
 * fetches the groups stored under a parent id from the database module and hands each one to
 * DeleteGroup. DeleteGroup takes apart what the AddGroup of the creating service builds: the
 * group's variables, its memory group matched by DataId and storage area, and then the group
 * record itself.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "DataLinkProfiNetVariableGroupBService", Type = typeof(IDataLinkProfiNetVariableGroupBService))]
    public class DataLinkProfiNetVariableGroupBServiceImpl : IDataLinkProfiNetVariableGroupBService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();


        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("ProfiNetVariableGroupMemoryReleaser")]
        public IProfiNetVariableGroupMemoryReleaser MemoryReleaser;

        [AppResource("DataLinkProfiNetVariableBService")]
        public IDataLinkProfiNetVariableBService VariableService;


        public void DeleteGroupList(String param)
        {
            log.Debug("删除PROFINET变量分组...");


            // Stays null if the request fails or the reply is not a JArray. In that case, or with
            // an empty list, nothing is deleted.
            JArray groupJArray = null;
            ServerClient.CreateRequest("/ProfiNet/Variable/GetGroupList", param)
                .Success(delegate (Object groupListObject)
                {
                    log.Debug("数据库模块成功获取需要删除的PROFINET变量分组列表");
                    groupJArray = groupListObject as JArray;
                })
                .Error(delegate (Exception ex)
                {
                    log.Error(ex, "数据库模块未能成功获取需要删除的PROFINET变量分组列表");
                })
                .Request();
            if (groupJArray != null && groupJArray.Count > 0)
            {
                foreach (JToken groupJToken in groupJArray)
                {
                    DeleteGroup(groupJToken);
                }
            }


            log.Debug("调用数据库模块获取需要删除的PROFINET变量分组列表");
            log.Debug("删除完成");
        }

        /// <summary>
        /// Expects a stored group token with its Id and IOType fields.
        /// </summary>
        public void DeleteGroup(JToken param)
        {
            log.Debug("删除PROFINET变量分组...");


            String groupId = param.Value<String>("Id");
            String ioType = param.Value<String>("IOType");
            String storageArea = null;
            if (ioType == ProfiNetVariableIOTypeEnum.Input)
            {
                storageArea = "I";
            }
            else if (ioType == ProfiNetVariableIOTypeEnum.Output)
            {
                storageArea = "Q";
            }
            else
            {
                log.Error("无法识别的PROFINET读写类型: {0}", ioType);
                log.Debug("删除完成");
                return;
            }


            // Parts are removed in the reverse of their creation order: variables first, then the
            // memory group, and the group record last.
            VariableService.DeleteVariableList(groupId);


            log.Debug("删除PROFINET变量分组的内存分组");
            // The memory group is found by DataId, which holds the group id, together with the
            // storage area.
            JToken deleteMemoryJToken = new JObject();
            deleteMemoryJToken["DataId"] = groupId;
            deleteMemoryJToken["StorageArea"] = storageArea;
            MemoryReleaser.DeleteGroup(deleteMemoryJToken);


            log.Debug("调用数据库模块删除PROFINET变量分组");
            ServerClient.CreateRequest("/ProfiNet/Variable/DeleteGroup", groupId)
                .Success(delegate (Object _)
                {
                    log.Debug("数据库模块成功删除PROFINET变量分组");
                })
                .Error(delegate (Exception ex)
                {
                    log.Error(ex, "数据库模块未能成功删除PROFINET变量分组");
                })
                .Request();


            log.Debug("删除完成");
        }
    }
}
