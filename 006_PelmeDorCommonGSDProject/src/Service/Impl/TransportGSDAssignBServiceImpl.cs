/*
 * Builds the view list of GSD value options for a value Id. It fetches the raw option list from
 * the event server and runs each element through the injected option A service, which adds its
 * Name text. It returns null rather than an empty array whenever there is nothing to show.
 */
using System;
using Newtonsoft.Json.Linq;
using NLog;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    /// <summary>
    /// 传输自动配置的GSD值选项服务实现
    /// </summary>
    [AppService(Name = "Project.TransportGSDAssignBService", Type = typeof(ITransportGSDAssignBService))]
    public class TransportGSDAssignBServiceImpl : ITransportGSDAssignBService
    {
        /// <summary>
        /// 事件服务端客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 传输自动配置的GSD值选项A服务
        /// </summary>
        [AppResource("Project.TransportGSDAssignAService")]
        public ITransportGSDAssignAService AssignService;

        /// <summary>
        /// 获取GSD值选项列表
        /// </summary>
        /// <param name="param">GSD值Id</param>
        /// <returns>GSD值选项列表的视图的JSON</returns>
        public JArray GetAssignList(string param)
        {
            log.Debug("获取项目的GSD值选项列表...");

            // Assigned only in the Success callback and checked right after Request() returns. A
            // failed request or a non-array reply leaves it null.
            JArray assignJArray = null;

            log.Debug("调用数据库模块获取项目的GSD值选项列表");
            ServerClient.CreateRequest("/Project/GSD/GetAssignList", param)
                        .Success(assignListObject =>
                                    {
                                        log.Debug("数据库模块成功获取项目的GSD值选项列表");
                                        assignJArray = assignListObject as JArray;
                                    })
                        .Error(ex =>
                                    {
                                        log.Error(ex, "数据库模块未能获取获取项目的GSD值选项列表");
                                    })
                        .Request();

            // Request failure, a non-array reply and an empty list all return null, so callers
            // must treat null as "no options".
            if (assignJArray == null)
            {
                log.Debug("获取完成");
                return null;
            }

            if (assignJArray.Count < 1)
            {
                log.Debug("获取完成");
                return null;
            }

            // A fresh array is built so the server's list is not modified; each entry is the clone
            // returned by GetAssign.
            JArray assignListJArray = new JArray();
            foreach (JToken assignJToken in assignJArray)
            {
                JToken valueJToken = AssignService.GetAssign(assignJToken);
                // Null results are skipped, so three server options give three entries only if
                // each produced a view.
                if (valueJToken != null)
                    assignListJArray.Add(valueJToken);
            }

            log.Debug("获取完成");

            // If every option was skipped, null is returned instead of an empty array, keeping the
            // "null means none" rule for callers such as the value A service.
            if (assignListJArray != null && assignListJArray.Count > 0)
                return assignListJArray;

            return null;
        }

        private static Logger log = LogManager.GetCurrentClassLogger();
    }
}
