/*
 * Looks up a single data-length reference by passing param unchanged to
 * /Project/GSD/Data/Length/GetReferenceByDataId and returning the token from the reply. The item,
 * input, output and IO services call it with ParentId and DataId, and the last three also send a
 * Category of Input or Output.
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
        Name = "Project.TransportGSDDataLengthReferenceCService",
        Type = typeof(ITransportGSDDataLengthReferenceCService))]
    public class TransportGSDDataLengthReferenceCServiceImpl : ITransportGSDDataLengthReferenceCService {
        /// <summary>
        /// 日志工具
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 事件服务器客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        public JToken GetReferenceByDataId(JToken param) {
            log.Debug("获取项目的GSD数据长度引用...");
            JToken referenceJToken = null;
            log.Debug("调用数据库模块获取项目的GSD数据长度引用");
            ServerClient
                .CreateRequest("/Project/GSD/Data/Length/GetReferenceByDataId", param)
                .Success(delegate (object referenceObject) {
                    log.Debug("数据库模块成功获取项目的GSD数据长度引用");
                    // A reply that is not a JToken leaves the result null, which callers treat as
                    // no reference found.
                    referenceJToken = referenceObject as JToken;
                })
                .Error(delegate (Exception ex) {
                    log.Error(ex, "数据库模块未能成功获取项目的GSD数据长度引用");
                })
                .Request();
            log.Debug("获取完成");
            return referenceJToken;
        }

    }
}
