/*
 * Fetches the data-length references for a category from
 * /Project/GSD/Data/Length/GetReferenceListByCategory, passing param through unchanged. The length
 * service sums the Length values of the entries returned here.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using NLog;
using Newtonsoft.Json.Linq;
using System;

namespace PelmeDor.Common.GSD.Project.Service.Impl {
    /// <summary>
    /// 项目的GSD数据长度引用基础业务接口实现
    /// </summary>
    [AppService(
        Name = "Project.TransportGSDDataLengthReferenceAService",
        Type = typeof(ITransportGSDDataLengthReferenceAService))]
    public class TransportGSDDataLengthReferenceAServiceImpl : ITransportGSDDataLengthReferenceAService {
        /// <summary>
        /// 日志工具
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 事件服务器客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        public JArray GetReferenceListByCategory(JToken param) {
            log.Debug("获取项目的GSD数据长度引用列表...");
            JArray referenceJArray = null;
            log.Debug("调用数据库模块获取项目的GSD数据长度引用列表");
            ServerClient
                .CreateRequest("/Project/GSD/Data/Length/GetReferenceListByCategory", param)
                .Success(delegate (object referenceListObject) {
                    log.Debug("数据库模块成功获取项目的GSD数据长度引用列表");
                    // A reply that is not a JArray leaves the variable null.
                    referenceJArray = referenceListObject as JArray;
                })
                .Error(delegate (Exception ex) {
                    log.Error(ex, "数据库模块未能成功获取项目的GSD数据长度引用列表");
                })
                .Request();
            log.Debug("获取完成");
            // A failed request and an empty list both come back as null, so callers need only one
            // null check.
            if (referenceJArray != null && referenceJArray.Count > 0) {
                return referenceJArray;
            } else {
                return null;
            }
        }

    }
}
