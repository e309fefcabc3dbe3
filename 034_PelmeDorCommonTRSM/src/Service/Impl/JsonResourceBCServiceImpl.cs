/*
 * Fetches all records under a parent id from /JSON/GetResourceList. That route queries
 * json_resources by parent_id and returns a JArray of entity objects with Id, ParentId, Category
 * and Description.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.TRSM.Service.Impl {
	[AppService(Name = "JsonResourceBCService", Type = typeof(IJsonResourceBCService))]
	public class JsonResourceBCServiceImpl : IJsonResourceBCService {
        private static Logger log = LogManager.GetCurrentClassLogger();


		[AppResource]
        public IEventServerClient ServerClient;


        public JArray GetResourceList(string param) {
            log.Debug("获取JSON资源列表...");
            JArray resourceJArray = null;
            do {
            // 检查参数的有效性
                if (string.IsNullOrEmpty(param))
                    break;

                // 调用数据库模块获取资源列表
                log.Debug("调用数据库模块获取JSON资源列表");
                ServerClient.CreateRequest("/JSON/GetResourceList", param)
                    .Success(resourceListObject => {
                        log.Debug("数据库模块成功获取JSON资源列表");
                        // A reply that is not a JArray becomes null, the same as a failed call.
                        resourceJArray = resourceListObject as JArray;
                    })
                    .Error(ex => {
                        log.Error(ex, "数据库模块未能成功获取JSON资源列表");
                    })
                    .Request();
            } while (false);
            log.Debug("获取完成");
            // An empty array is turned into null, so callers need only a null check when there are
            // no results.
            return (resourceJArray == null || resourceJArray.Count < 1) ? null : resourceJArray;
		}
	}
}
