/*
 * Adds one GSD text reference by passing the caller's param unchanged to
 * /Project/GSD/Text/AddReference and returning the id from the success reply.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using NLog;
using Newtonsoft.Json.Linq;
using System;

namespace PelmeDor.Common.GSD.Project.Service.Impl {
    /// <summary>
    /// 项目的GSD文本引用基础业务接口实现
    /// </summary>
    [AppService(
        Name = "Project.DataLinkGSDTextReferenceAService",
        Type = typeof(IDataLinkGSDTextReferenceAService))]
    public class DataLinkGSDTextReferenceAServiceImpl : IDataLinkGSDTextReferenceAService {
        /// <summary>
        /// 日志工具
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 事件服务器客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        public string AddReference(JToken param) {
            log.Debug("添加项目的GSD文本引用...");
            string referenceId = null;
            log.Debug("调用数据库模块添加项目的GSD文本引用");
            ServerClient
                .CreateRequest("/Project/GSD/Text/AddReference", param)
                .Success(delegate (object referenceIdObject) {
                    log.Debug("数据库模块成功添加项目的GSD文本引用");
                    // A reply that is not a string leaves referenceId null.
                    referenceId = referenceIdObject as string;
                })
                .Error(delegate (Exception ex) {
                    log.Error(ex, "数据库模块未能成功添加项目的GSD文本引用");
                })
                .Request();
            log.Debug("添加完成");
            // Null here means no id was received: the request failed, the reply was not a string,
            // or the success callback had not set it when Request() returned.
            return referenceId;
        }

    }
}
