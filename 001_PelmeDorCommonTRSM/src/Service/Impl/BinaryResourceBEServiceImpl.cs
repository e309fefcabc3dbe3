/*
 * Looks up one metadata record matching a ParentId and Category key through
 * /Binary/GetResourceByKey. It returns the reply as a JToken, or null when the request fails or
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
    [AppService(Name = "BinaryResourceBEService", Type = typeof(IBinaryResourceBEService))]
    public class BinaryResourceBEServiceImpl : IBinaryResourceBEService {

        private readonly static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        public JToken GetResourceByKey(JToken param) {
            log.Debug("根据添加获取二进制资源...");
            JToken resourceJToken = null;
            log.Debug("调用数据库模块获取二进制资源");
            // The parameter is sent without a null check here; the CD service checks it before
            // calling.
            ServerClient.CreateRequest("/Binary/GetResourceByKey", param)
                .Success((resourceObject) => {
                    log.Debug("数据库模块成功获取二进制资源");
                    resourceJToken = resourceObject as JToken;
                }).Error((ex) => {
                    log.Error(ex, "数据库模块未能成功获取二进制资源");
                }).Request();
            log.Debug("获取完成");
            return resourceJToken;
        }
    }
}
