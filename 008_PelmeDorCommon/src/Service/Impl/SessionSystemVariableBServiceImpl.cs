/*
 * Adds and deletes system variables inside the group found by GroupService, filling in the group
 * details so callers do not need the group id. When no group is found, both methods only log and
 * return.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "SessionSystemVariableBService", Type = typeof(ISessionSystemVariableBService))]
    public class SessionSystemVariableBServiceImpl : ISessionSystemVariableBService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("PresentationSystemVariableGroupAService")]
        public IPresentationSystemVariableGroupAService GroupService;

        [AppResource("DataLinkSystemVariableJService")]
        public IDataLinkSystemVariableJService VariableService;

        /// <summary>
        /// Returns the id from VariableService.AddVariable, or null when no group exists.
        /// </summary>
        public string AddVariable(JToken param)
        {
            log.Debug("添加系统变量...");
            string variableId = null;
            JToken groupJToken = GroupService.GetGroup();
            if (groupJToken != null)
            {
                string groupId = groupJToken.Value<string>("Id");
                string groupName = groupJToken.Value<string>("Name");
                // The group Id is used as both ParentId and GGroupId, with the group Name as
                // GGroupName. This is the same layout AddGroup uses when it adds the first
                // variable list.
                JToken addVariableParam = new JObject
                {
                    ["ParentId"] = groupId,
                    ["GGroupId"] = groupId,
                    ["GGroupName"] = groupName
                };
                variableId = VariableService.AddVariable(addVariableParam, param);
            }
            log.Debug("添加完成");
            return variableId;
        }

        public void DeleteVariableByName(JToken param)
        {
            log.Debug("删除系统变量...");
            JToken groupJToken = GroupService.GetGroup();
            if (groupJToken != null)
            {
                string groupId = groupJToken.Value<string>("Id");
                // param is deep-cloned so that setting ParentId does not modify the caller's
                // token. Any ParentId already in param is overwritten by the group Id.
                JToken deleteVariableParam = param.DeepClone();
                deleteVariableParam["ParentId"] = groupId;
                VariableService.DeleteVariableByName(deleteVariableParam);
            }
            log.Debug("删除完成");
        }
    }
}
