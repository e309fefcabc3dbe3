/*
 * Removes the CALVOMEX groups tied to a default MQTT publish topic by sending its data id to the
 * CALVOMEX module.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.Service.Impl {
    /// <summary>
    /// 默认MQTT发布主题的全局变量清理助手的实现
    /// </summary>
    [AppService(Name = "DataLinkDefaultMQTTPUBTopicCALVOMEXReleaser", Type = typeof(IDataLinkDefaultMQTTPUBTopicCALVOMEXReleaser))]
    public class DataLinkDefaultMQTTPUBTopicCALVOMEXReleaserImpl : IDataLinkDefaultMQTTPUBTopicCALVOMEXReleaser {
        /// <summary>
        /// 日志
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// 切片客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;
        /// <summary>
        /// param is the data id the group was created with, which for publish topics is the topic
        /// id. Success and failure are only logged, so the caller cannot tell whether a group was
        /// removed.
        /// </summary>
        public void DeleteGroupByDataId(string param) {
            log.Debug("删除默认MQTT发布主题的全局分组...");
            log.Debug("调用全局变量模块删除默认MQTT发布主题的全局分组");
            ServerClient.CreateRequest("/CALVOMEX/DeleteGroupByDataId", param)
                .Success((_) => {
                    log.Debug("全局变量模块成功删除默认MQTT发布主题的全局分组");
                }).Error((ex) => {
                    log.Error(ex, "全局变量模块未能成功删除默认MQTT发布主题的全局分组");
                }).Request();
            log.Debug("删除完成");
        }
    }
}
