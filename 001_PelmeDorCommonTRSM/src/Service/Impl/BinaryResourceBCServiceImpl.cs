/*
 * Fetches the metadata records under a parent id through the /Binary/GetResourceList request path
 * and returns them as a JArray. The list deletion uses this result to find each resource id.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using PelmeDor.Common.TRSM.Service;

namespace PelmeDor.Common.TRSM.Service.Impl {
    [AppService(Name = "BinaryResourceBCService", Type = typeof(IBinaryResourceBCService))]
    public class BinaryResourceBCServiceImpl : IBinaryResourceBCService {

        private readonly static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        public JArray GetResourceList(string param) {
            log.Debug("获取二进制资源列表...");
            JArray resourceJArray = null;
            if (!string.IsNullOrEmpty(param)) {
                log.Debug("调用数据库模块获取二进制资源列表");
                ServerClient.CreateRequest("/Binary/GetResourceList", param)
                    .Success((resourceListObject) => {
                        log.Debug("数据库模块成功获取二进制资源列表");
                        // A reply that is not a JArray casts to null. A null reply or an empty one
                        // makes the method return null, never an empty array.
                        resourceJArray = resourceListObject as JArray;
                    }).Error((ex) => {
                        log.Error(ex, "数据库模块未能成功获取二进制资源列表");
                    }).Request();
            }
            log.Debug("获取完成");
            if (null != resourceJArray && resourceJArray.Count > 0) {
                return resourceJArray;
            } else {
                return null;
            }
        }
    }
}
