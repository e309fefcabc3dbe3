/*
 * Fetches free positions of category ProfiNetPhysicalSubSlot under a given parent id from the
 * position resource service. It sends a ParentId/Category object over the event bus and keeps the
 * JArray handed to the Success callback.
 */
using NLog;
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "ProfiNetSubModuleAPositionConfigService", Type = typeof(IProfiNetSubModuleAPositionConfigService))]
    public class ProfiNetSubModuleAPositionConfigServiceImpl : IProfiNetSubModuleAPositionConfigService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient = null;

        /// <summary>
        /// An empty array is returned as received rather than turned into null, and the submodule C
        /// service checks both null and empty.
        /// </summary>
        public JArray GetFreePositionList(string param)
        {
            log.Debug("获取可用的PROFINET子模块位置列表...");

            JArray positionJArray = null;

            log.Debug("调用位置资源管理模块获取可用的PROFINET子模块位置列表");
            JToken positionParam = new JObject();
            positionParam["ParentId"] = param;
            positionParam["Category"] = "ProfiNetPhysicalSubSlot";    // = ProfiNetSubModulePositionItemRS.Category   避免COM项目编译
            ServerClient.CreateRequest("/Position/GetFreeResourceList", positionParam)
                .Success((object positionListObject) =>
                {
                    log.Debug("位置资源管理模块成功获取可用的PROFINET子模块位置列表");

                    // A reply that is not a JArray yields null through the as cast, the same as a
                    // failed request.
                    positionJArray = positionListObject as JArray;

                }).Error((Exception ex) => {
                    log.Error(ex, "位置资源管理模块未能成功获取可用的PROFINET子模块位置列表");
                }).Request();

            log.Debug("获取完成");
            return positionJArray;
        }
    }
}
