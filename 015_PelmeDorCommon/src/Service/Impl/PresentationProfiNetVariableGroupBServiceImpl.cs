/*
 * Loads one PROFINET variable group by id from the database module and returns what
 * PresentationProfiNetVariableGroupAService produces from the raw record.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "PresentationProfiNetVariableGroupBService", Type = typeof(IPresentationProfiNetVariableGroupBService))]
    public class PresentationProfiNetVariableGroupBServiceImpl : IPresentationProfiNetVariableGroupBService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();


        [AppResource]
        public IEventServerClient ServerClient;


        /// <summary>
        /// Shared with the list service, so single and list lookups shape each group through the
        /// same call.
        /// </summary>
        [AppResource("PresentationProfiNetVariableGroupAService")]
        public IPresentationProfiNetVariableGroupAService GroupService;


        public JToken GetGroup(String param)
        {
            log.Debug("获取PROFINET变量分组...");


            // Stays null if the request fails or the reply is not a JToken. A null group ends the
            // method with null, so GroupService is never handed null.
            JToken groupJToken = null;
            log.Debug("调用数据库模块获取PROFINET变量分组");
            ServerClient.CreateRequest("/ProfiNet/Variable/GetGroup", param)
                .Success(delegate (Object groupObject)
                {
                    log.Debug("数据库模块成功获取PROFINET变量分组");
                    groupJToken = groupObject as JToken;
                })
                .Error(delegate (Exception ex)
                {
                    log.Error(ex, "数据库模块未能成功获取PROFINET变量分组");
                })
                .Request();
            if (groupJToken == null)
            {
                log.Error("无法模块获取PROFINET变量分组");
                log.Debug("获取完成");
                return null;
            }


            // The raw record itself is not returned. The result is whatever GroupService.GetGroup
            // produces for it, null included.
            JToken resultJToken = GroupService.GetGroup(groupJToken);
            log.Debug("获取完成");
            return resultJToken;
        }
    }
}
