/*
 * Looks up one metadata record by parent id through the /Binary/GetResourceByParentId request path
 * and returns the reply as a JToken. It returns null when the id is empty, the request fails or
 * the reply is not a JToken.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using PelmeDor.Common.TRSM.Service;

namespace PelmeDor.Common.TRSM.Service.Impl {
    [AppService(Name = "BinaryResourceBDService", Type = typeof(IBinaryResourceBDService))]
    public class BinaryResourceBDServiceImpl : IBinaryResourceBDService {

        private readonly static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        public JToken GetResourceByParentId(string param) {
            log.Debug("根据父项获取二进制资源...");
            JToken resourceJToken = null;
            if (!string.IsNullOrEmpty(param)) {
                log.Debug("调用数据库模块获取二进制资源");
                // Only the Success callback sets the result, and the result is read after
                // Request() returns.
                ServerClient.CreateRequest("/Binary/GetResourceByParentId", param)
                    .Success((resourceObject) => {
                        log.Debug("数据库模块成功获取二进制资源");
                        resourceJToken = resourceObject as JToken;
                    }).Error((ex) => {
                        log.Error(ex, "数据库模块未能成功获取二进制资源");
                    }).Request();
            }
            log.Debug("获取完成");
            return resourceJToken;
        }
    }
}
