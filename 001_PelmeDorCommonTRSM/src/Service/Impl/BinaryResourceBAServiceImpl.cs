/*
 * Creates a resource metadata record by sending the JToken to the /Binary/AddResource request path
 * through the event server client. It returns the id string that comes back, or null.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using PelmeDor.Common.TRSM.Service;

namespace PelmeDor.Common.TRSM.Service.Impl {
    [AppService(Name = "BinaryResourceBAService", Type = typeof(IBinaryResourceBAService))]
    public class BinaryResourceBAServiceImpl : IBinaryResourceBAService {

        private readonly static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        public string AddResource(JToken param) {
            log.Debug("添加二进制资源...");
            String resourceId = null;
            if (null != param) {
                log.Debug("调用数据库模块添加二进制资源");
                // resourceId is set only inside the Success callback and is read after Request()
                // returns. A failed request or a reply that is not a string leaves it null, and
                // that case is logged below.
                ServerClient.CreateRequest("/Binary/AddResource", param)
                    .Success((resourceIdObject) => {
                        log.Debug("数据库模块成功添加二进制资源");
                        resourceId = resourceIdObject as String;
                    }).Error((ex) => {
                        log.Error(ex, "数据库模块未能成功添加二进制资源");
                    }).Request();
                if (string.IsNullOrEmpty(resourceId)) {
                    log.Error("无法添加二进制资源");
                }
            }
            log.Debug("添加完成");
            return resourceId;
        }
    }
}
