/*
 * Creates and removes the system-variable group along with its CALVOMEX group and its variable
 * list. AddGroup asks the server for a new group under the given parent. Only when an id comes
 * back does it register a CALVOMEX group and add the supplied variables, both keyed by that id.
 * DeleteGroupByParentId works the other way round: it finds the group by parent, removes its
 * variables and its CALVOMEX group, and deletes the group record last. Server failures are logged
 * in the Error handlers rather than rethrown.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "DataLinkSystemVariableGroupAService", Type = typeof(IDataLinkSystemVariableGroupAService))]
    public class DataLinkSystemVariableGroupAServiceImpl : IDataLinkSystemVariableGroupAService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Every server call in this class goes through this client.
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("DataLinkSystemVariableGroupCALVOMEXHelper")]
        public IDataLinkSystemVariableGroupCALVOMEXHelper CALVOMEXHelper;

        [AppResource("DataLinkSystemVariableGroupCALVOMEXReleaser")]
        public IDataLinkSystemVariableGroupCALVOMEXReleaser CALVOMEXReleaser;

        [AppResource("DataLinkSystemVariableGService")]
        public IDataLinkSystemVariableGService VariableService;

        /// <summary>
        /// Returns the new group id. It returns null when the server call fails or the reply is not
        /// a string.
        /// </summary>
        public string AddGroup(JToken addGroupParam, JArray variableJArray)
        {
            log.Debug("添加系统变量分组...");
            string groupId = null;
            string parentId = addGroupParam.Value<string>("ParentId");
            // The name and description are fixed, so every call creates a group with the same
            // name, and only ParentId comes from addGroupParam.
            string name = "PLC_System_Variables";
            string description = "系统变量全局变量分组";
            log.Debug("调用数据库模块添加系统变量分组");
            JToken dataBaseParam = new JObject
            {
                ["ParentId"] = parentId,
                ["Name"] = name,
                ["Description"] = description
            };
            // groupId is read right after Request() returns, so it counts as set only if the
            // Success callback has run by then. An Error leaves it null.
            ServerClient.CreateRequest("/System/Variable/AddGroup", dataBaseParam).Success((groupIdObject) =>
            {
                log.Debug("数据库模块成功添加系统变量分组");
                // The 'as string' cast turns any non-string reply into null, which the check below
                // treats as a failed add.
                groupId = groupIdObject as string;
            }).Error((ex) =>
            {
                log.Error(ex, "数据库模块未能成功添加系统变量分组");
            }).Request();
            // Without a group id, the CALVOMEX group and the variables are skipped, so nothing
            // more is created after a failed add.
            if (string.IsNullOrEmpty(groupId))
            {
                log.Error("无法添加系统变量分组");
            }
            else
            {
                log.Debug("添加系统变量分组的全局变量分组");
                // The CALVOMEX group carries the new group id as DataId, which is how
                // DeleteGroupByDataId finds it again.
                JToken addGroupCALVOMEXParam = new JObject
                {
                    ["DataId"] = groupId,
                    ["Name"] = name,
                    ["Description"] = description
                };
                CALVOMEXHelper.AddGroup(addGroupCALVOMEXParam);
                log.Debug("添加系统变量列表");
                // The group id serves as both ParentId and GGroupId, and the fixed name as
                // GGroupName, so the variables refer to the group just registered.
                JToken addVariableListAParam = new JObject
                {
                    ["ParentId"] = groupId,
                    ["GGroupId"] = groupId,
                    ["GGroupName"] = name
                };
                VariableService.AddVariableList(addVariableListAParam, variableJArray);
            }
            log.Debug("添加完成");
            return groupId;
        }

        /// <summary>
        /// param is the parent id. When no group is found under it, nothing is deleted.
        /// </summary>
        public void DeleteGroupByParentId(string param)
        {
            log.Debug("删除系统变量分组...");
            log.Debug("调用数据库模块获取需要删除的系统变量分组");
            JToken groupJToken = null;
            ServerClient.CreateRequest("/System/Variable/GetGroupByParentId", param).Success((groupObject) =>
            {
                log.Debug("数据库模块成功获取需要删除的系统变量分组");
                groupJToken = groupObject as JToken;
            }).Error((ex) =>
            {
                log.Error(ex, "数据库模块未能成功获取需要删除的系统变量分组");
            }).Request();
            if (groupJToken != null)
            {
                // The variables and the CALVOMEX group are removed first, each keyed by the group
                // Id. This method does not check their outcome before deleting the group record.
                string groupId = groupJToken.Value<string>("Id");
                VariableService.DeleteVariableList(groupId);
                CALVOMEXReleaser.DeleteGroupByDataId(groupId);
                log.Debug("调用数据库模块删除系统变量分组");
                ServerClient.CreateRequest("/System/Variable/DeleteGroup", groupId).Success((_) =>
                {
                    log.Debug("数据库模块成功删除系统变量分组");
                }).Error((ex) =>
                {
                    log.Error(ex, "数据库模块未能成功删除系统变量分组");
                }).Request();
            }
            log.Debug("删除完成");
        }
    }
}
