/*
 * Adds a CALVOMEX group for a default MQTT publish topic by forwarding the caller's fields to the
 * CALVOMEX module with a fixed category added.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.Service.Impl {
    /// <summary>
    /// 默认MQTT发布主题的全局变量助手的实现
    /// </summary>
    [AppService(Name = "DataLinkDefaultMQTTPUBTopicCALVOMEXHelper", Type = typeof(IDataLinkDefaultMQTTPUBTopicCALVOMEXHelper))]
    public class DataLinkDefaultMQTTPUBTopicCALVOMEXHelperImpl : IDataLinkDefaultMQTTPUBTopicCALVOMEXHelper {
        /// <summary>
        /// 日志
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// 切片客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;
        public void AddGroup(JToken param) {
            log.Debug("添加默认MQTT发布主题的全局分组...");
            log.Debug("调用全局变量模块添加默认MQTT主题的全局变量分组");
            // The clone keeps the added Category key out of the caller's token; DataId, Name and
            // Description pass through as given.
            JToken calvoMexParam = param.DeepClone();
            calvoMexParam["Category"] = "MQTT.Default.PUB.Topic";
            // Success and failure are only logged; the caller gets no signal either way.
            ServerClient.CreateRequest("/CALVOMEX/AddGroup", calvoMexParam)
            .Success((_) => {
                log.Debug("全局变量模块成功添加默认MQTT主题的全局变量分组");
            }).Error((ex) => {
                log.Error(ex, "全局变量模块未能成功添加默认MQTT主题的全局变量分组");
            }).Request();
            log.Debug("添加完成");
        }
    }
}
