/*
 * Asks the position resource module, through the event-server client, for the free positions under
 * a given parent in the ProfiNetPhysicalSlot category, and returns the array it replies with. The
 * single method builds the request and sets its result from the success callback. Failures are
 * logged from the error callback.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.Service.Impl {
    /// <summary>
    /// PROFINET模块A位置配置服务实现
    /// </summary>
    [AppService(Name = "ProfiNetModuleAPositionConfigService", Type = typeof(IProfiNetModuleAPositionConfigService))]
    public class ProfiNetModuleAPositionConfigServiceImpl : IProfiNetModuleAPositionConfigService {
        /// <summary>
        /// 日志对象
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 事件服务端客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 获取可用的PROFINET模块位置列表
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns>可用的PROFINET模块位置列表</returns>
        public JArray GetFreePositionList(string param) {
            log.Debug("获取可用的PROFINET模块位置列表...");

            // Stays null when the request fails or the reply is not a JArray; the module C service
            // treats null as no positions.
            JArray positionJArray = null;

            log.Debug("调用位置资源管理模块获取可用的PROFINET模块位置列表");
            JToken requestParamJToken = new JObject();
            requestParamJToken["ParentId"] = param;
            requestParamJToken["Category"] = "ProfiNetPhysicalSlot";
            // The result variable is read right after Request(), so it holds the reply only if the
            // success callback has run by then.
            this.ServerClient.CreateRequest("/Position/GetFreeResourceList", requestParamJToken)
            .Success(delegate (object positionListObject) {
                log.Debug("位置资源管理模块成功获取可用的PROFINET模块位置列表");
                positionJArray = positionListObject as JArray;
            }).Error(delegate (Exception ex) {
                log.Error(ex, "位置资源管理模块未能成功获取可用的PROFINET模块位置列表");
            }).Request();

            log.Debug("获取完成");
            return positionJArray;
        }
    }
}
