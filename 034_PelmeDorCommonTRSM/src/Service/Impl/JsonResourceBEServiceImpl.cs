/*
 * Fetches one resource record matching a ParentId and Category key object from
 * /JSON/GetResourceByKey. It returns the record as a JToken, or null when nothing matches or the
 * call fails.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.TRSM.Service.Impl {
	[AppService(Name = "JsonResourceBEService", Type = typeof(IJsonResourceBEService))]
	public class JsonResourceBEServiceImpl : IJsonResourceBEService {
        private static Logger log = LogManager.GetCurrentClassLogger();


		[AppResource]
        public IEventServerClient ServerClient;


        public JToken GetResourceByKey(JToken param) {
            log.Debug("根据添加获取JSON资源...");
            JToken resourceJToken = null;
            // 调用数据库模块获取资源
            log.Debug("调用数据库模块获取JSON资源");
            // The key is sent without a local check; the CD service, which calls this, rejects a
            // null key before calling.
            ServerClient.CreateRequest("/JSON/GetResourceByKey", param)
                .Success(resourceObject => {
                    log.Debug("数据库模块成功获取JSON资源");
                    resourceJToken = resourceObject as JToken;
                })
                .Error(ex => {
                    log.Error(ex, "数据库模块未能成功获取JSON资源");
                })
                .Request();
            log.Debug("获取完成");
            return resourceJToken;
		}
	}
}
