/*
 * Adds a resource's metadata by sending the JSON to /JSON/AddResource. JsonResourceController
 * hands that request to JsonResourceService, which inserts a row under a new GUID id. That id is
 * returned, or null when the call fails.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.TRSM.Service.Impl {
	[AppService(Name = "JsonResourceBAService", Type = typeof(IJsonResourceBAService))]
	public class JsonResourceBAServiceImpl : IJsonResourceBAService {
        private static Logger log = LogManager.GetCurrentClassLogger();


		[AppResource]
        public IEventServerClient ServerClient;



        public string AddResource(JToken param) {
            log.Debug("添加JSON资源...");
            string resourceId = null;
            do {
                // 检查参数的有效性
                if (param == null)
                    break;

                // 调用数据库模块添加资源
                log.Debug("调用数据库模块添加JSON资源");
                // resourceId is set only inside the Success callback, so the empty check below
                // sees the id only if that callback has already run. A reply that is not a string
                // also leaves it null.
                ServerClient.CreateRequest("/JSON/AddResource", param)
                    .Success(resourceIdObject => {
                        log.Debug("数据库模块成功添加JSON资源");
                        resourceId = resourceIdObject as string;
                    })
                    .Error(ex => {
                        log.Error(ex, "数据库模块未能成功添加JSON资源");
                    })
                    .Request();

                // 调用失败
                if (string.IsNullOrEmpty(resourceId)) {
                    log.Error("无法添加JSON资源");
                }
            } while (false);
            log.Debug("添加完成");
            return resourceId;
		}
	}
}
