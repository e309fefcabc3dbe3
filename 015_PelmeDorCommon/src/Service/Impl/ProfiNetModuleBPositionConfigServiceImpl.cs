/*
 * Finds the slots a GSD module may be placed in, using two event-server requests made in order.
 * The first looks up the project's GSD module reference from the caller's parameter and reads its
 * AllowedInSlots string. The second sends that string to the configuration module, which answers
 * with the slot list. A failed step is logged and ends the chain, and the method returns null
 * rather than an empty array.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.Service.Impl {
    /// <summary>
    /// PROFINET模块B位置配置服务实现
    /// </summary>
    [AppService(Name = "ProfiNetModuleBPositionConfigService", Type = typeof(IProfiNetModuleBPositionConfigService))]
    public class ProfiNetModuleBPositionConfigServiceImpl : IProfiNetModuleBPositionConfigService {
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
        /// 获取GSD模块插槽列表
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns>GSD模块插槽列表</returns>
        public JArray GetSlotList(JToken param) {
            log.Debug("获取GSD模块插槽列表...");

            JArray slotJArray = null;

            log.Debug("调用数据库模块获取项目的GSD模块引用");
            // Set only by the success callback; a reply that is not a JToken also leaves it null.
            JToken referenceJToken = null;
            this.ServerClient.CreateRequest("/Project/GSD/Module/GetReferenceByGSDId", param)
            .Success(delegate (object referenceObject) {
                log.Debug("数据库模块成功获取项目的GSD模块引用");
                referenceJToken = referenceObject as JToken;
            }).Error(delegate (Exception ex) {
                log.Error(ex, "数据库模块未能成功获取项目的GSD模块引用");
            }).Request();
            // The second request needs AllowedInSlots, so a missing reference or an empty string
            // skips it and leaves slotJArray null.
            if (referenceJToken == null) {
                log.Error("无法获取项目的GSD模块引用");
            } else {
                string allowedInSlots = referenceJToken.Value<string>("AllowedInSlots");
                if (string.IsNullOrEmpty(allowedInSlots)) {
                    log.Error("无法获取GSD模块插槽列表");
                } else {
                    log.Debug("调用配置模块获取GSD槽列表");
                    // The AllowedInSlots string is sent as the whole request payload, not wrapped
                    // in a JObject.
                    this.ServerClient.CreateRequest("/Config/Project/GSD/GetSlotList", allowedInSlots)
                    .Success(delegate (object slotListObject) {
                        log.Debug("配置模块成功获取GSD槽列表");
                        slotJArray = slotListObject as JArray;
                    }).Error(delegate (Exception ex) {
                        log.Error(ex, "配置模块未能成功获取GSD槽列表");
                    }).Request();
                }
            }
            log.Debug("获取完成");
            JArray result = null;
            if (slotJArray != null && slotJArray.Count > 0) { // 返回的默认值是一个空的JArray，相当于什么也没有。也可能是null，相当于也没有
                result = slotJArray; // 返回实际的值
            }
            return result;
        }
    }
}
