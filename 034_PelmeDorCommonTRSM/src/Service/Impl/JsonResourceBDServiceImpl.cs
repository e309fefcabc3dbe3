/*
 * Fetches one resource record for a parent id from /JSON/GetResourceByParentId. It returns the
 * record as a JToken, or null when the id is empty, nothing matches, or the call fails.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.TRSM.Service.Impl {
	[AppService(Name = "JsonResourceBDService", Type = typeof(IJsonResourceBDService))]
	public class JsonResourceBDServiceImpl : IJsonResourceBDService {
        private static Logger log = LogManager.GetCurrentClassLogger();


		[AppResource]
        public IEventServerClient ServerClient;


        public JToken GetResourceByParentId(string param) {
            log.Debug("根据父项获取JSON资源...");
            JToken resourceJToken = null;
            do {
                // 检查参数的有效性
                if (string.IsNullOrEmpty(param))
                    break;

                // 调用数据库模块获取资源
                log.Debug("调用数据库模块获取JSON资源");
                ServerClient.CreateRequest("/JSON/GetResourceByParentId", param)
                    .Success(resourceObject => {
                        log.Debug("数据库模块成功获取JSON资源");
                        // The CC service reads Id from this token to find the content file, so the
                        // reply must keep the entity's property names.
                        resourceJToken = resourceObject as JToken;
                    })
                    .Error(ex => {
                        log.Error(ex, "数据库模块未能成功获取JSON资源");
                    })
                    .Request();
            } while (false);
            log.Debug("获取完成");
            return resourceJToken;
		}
	}
}
