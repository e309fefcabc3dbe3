/*
 * Loads all PROFINET variable groups under the given id and passes each raw record through
 * PresentationProfiNetVariableGroupAService, collecting the non-null results.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Linq;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "PresentationProfiNetVariableGroupCService", Type = typeof(IPresentationProfiNetVariableGroupCService))]
    public class PresentationProfiNetVariableGroupCServiceImpl : IPresentationProfiNetVariableGroupCService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();


        [AppResource]
        public IEventServerClient ServerClient;


        [AppResource("PresentationProfiNetVariableGroupAService")]
        public IPresentationProfiNetVariableGroupAService GroupService;


        /// <summary>
        /// Returns null rather than an empty array in each no-data case: a failed request, a
        /// non-array reply, an empty list, or no group producing a result.
        /// </summary>
        public JArray GetGroupList(String param)
        {
            log.Debug("获取PROFINET变量分组列表...");


            JArray resultJArray = null;
            log.Debug("调用数据库模块获取PROFINET变量分组列表");
            JArray groupJArray = null;
            ServerClient.CreateRequest("/ProfiNet/Variable/GetGroupList", param)
                .Success(delegate (Object groupListObject)
                {
                    log.Debug("数据库模块成功获取PROFINET变量分组列表");
                    groupJArray = groupListObject as JArray;
                })
                .Error(delegate (Exception ex)
                {
                    log.Error(ex, "数据库模块未能成功获取PROFINET变量分组列表");
                })
                .Request();
            // Null and empty lists are checked separately but end the same way, with null.
            if (groupJArray == null)
            {
                log.Debug("获取完成");
                return null;
            }
            if (groupJArray.Count < 1)
            {
                log.Debug("获取完成");
                return null;
            }


            resultJArray = new JArray();
            // Groups for which GroupService returns null are dropped, so the result can be shorter
            // than the stored list; the remaining items keep their order.
            foreach (JToken groupJToken in groupJArray)
            {
                JToken resultJToken = GroupService.GetGroup(groupJToken);
                if(resultJToken != null)
                {
                    resultJArray.Add(resultJToken);
                }
            }


            log.Debug("获取完成");
            // resultJArray is never null at this point, so only the count decides. An array whose
            // items all came back null collapses to null.
            if(resultJArray != null && resultJArray.Count > 0)
            {
                return resultJArray;
            }
            else
            {
                return null;
            }
        }
    }
}
