/*
 * Asks the event server client to delete the metadata record for a resource id through the
 * /Binary/DeleteResource path. The outcome is only logged, and nothing is returned.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using NLog;
using System;
using PelmeDor.Common.TRSM.Service;

namespace PelmeDor.Common.TRSM.Service.Impl {
    [AppService(Name = "BinaryResourceBBService", Type = typeof(IBinaryResourceBBService))]
    public class BinaryResourceBBServiceImpl : IBinaryResourceBBService {

        private readonly static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        public void DeleteResource(string param) {
            log.Debug("删除二进制资源...");
            // An empty id sends no request.
            if (!string.IsNullOrEmpty(param)) {
                log.Debug("调用数据库模块删除二进制资源");
                ServerClient.CreateRequest("/Binary/DeleteResource", param)
                    .Success((resultObject) => {
                        log.Debug("数据库模块成功删除二进制资源");
                    }).Error((ex) => {
                        log.Error(ex, "数据库模块未能成功删除二进制资源");
                    }).Request();
            }
            log.Debug("删除完成");
        }
    }
}
