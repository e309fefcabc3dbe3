/*
 * Asks the position resource service over the event bus for the free positions of category
 * ProfiNetSubSlot under a given parent id. The request is a JSON object with ParentId and
 * Category, and the answer is taken from the Success callback.
 */
using NLog;
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "ProfiNetPortSubModulePositionAConfigService", Type = typeof(IProfiNetPortSubModulePositionAConfigService))]
    public class ProfiNetPortSubModulePositionAConfigServiceImpl : IProfiNetPortSubModulePositionAConfigService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient = null;

        /// <summary>
        /// Returns the array exactly as received, which may be empty. The variable is read right
        /// after Request(), so only a value stored by the Success callback by then is returned;
        /// otherwise the result is null.
        /// </summary>
        public JArray GetFreePositionList(string param)
        {
            log.Debug("获取可用的PROFINET端口子模块位置列表...");

            JArray positionJArray = null;

            log.Debug("调用位置资源管理模块获取可用的PROFINET端口子模块位置列表");
            JToken positionParam = new JObject();
            positionParam["ParentId"] = param;
            positionParam["Category"] = "ProfiNetSubSlot";    // = ProfiNetPortSubModulePositionItemRS.Category   避免COM项目编译
            ServerClient.CreateRequest("/Position/GetFreeResourceList", positionParam)
                .Success((object positionListObject) =>
                {
                    log.Debug("位置资源管理模块成功获取可用的PROFINET端口子模块位置列表");

                    // The as cast yields null for a reply that is not a JArray instead of
                    // throwing.
                    positionJArray = positionListObject as JArray;

                }).Error((Exception ex) => {
                    log.Error(ex, "位置资源管理模块未能成功获取可用的PROFINET端口子模块位置列表");
                }).Request();

            log.Debug("获取完成");
            return positionJArray;
        }
    }
}
