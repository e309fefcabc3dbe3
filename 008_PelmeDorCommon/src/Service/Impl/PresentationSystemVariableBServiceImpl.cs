/*
 * Looks up one system variable by name inside the system-variable group. GetVariableByName first
 * asks GroupService for that group. It then queries /System/GetVariableByName with the group Id as
 * ParentId and the requested Name.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "PresentationSystemVariableBService", Type = typeof(IPresentationSystemVariableBService))]
    public class PresentationSystemVariableBServiceImpl : IPresentationSystemVariableBService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("PresentationSystemVariableGroupAService")]
        public IPresentationSystemVariableGroupAService GroupService;

        /// <summary>
        /// Returns null when no group is found, when the server call fails, or when the reply is
        /// not a JToken. A missing Name is sent as null.
        /// </summary>
        public JToken GetVariableByName(JToken param)
        {
            log.Debug("获取系统变量...");
            JToken variableJToken = null;
            string name = param.Value<string>("Name");
            JToken groupJToken = GroupService.GetGroup();
            // Without a group there is no parent to search under, so no query is made.
            if (groupJToken != null)
            {
                string groupId = groupJToken.Value<string>("Id");
                log.Debug("调用数据库模块获取系统变量");
                JToken dataBaseParam = new JObject
                {
                    ["ParentId"] = groupId,
                    ["Name"] = name
                };
                ServerClient.CreateRequest("/System/GetVariableByName", dataBaseParam).Success((variableObject) =>
                {
                    log.Debug("数据库模块成功获取系统变量");
                    variableJToken = variableObject as JToken;
                }).Error((ex) =>
                {
                    log.Error(ex, "数据库模块未能成功获取系统变量");
                }).Request();
            }
            log.Debug("获取完成");
            return variableJToken;
        }
    }
}
