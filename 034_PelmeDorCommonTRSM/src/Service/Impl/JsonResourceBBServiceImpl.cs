/*
 * Deletes a resource's database record by sending its id to /JSON/DeleteResource, which
 * JsonResourceController and JsonResourceService serve. The outcome is only logged; callers get no
 * result.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.TRSM.Service.Impl {
	[AppService(Name = "JsonResourceBBService", Type = typeof(IJsonResourceBBService))]
	public class JsonResourceBBServiceImpl : IJsonResourceBBService {
        private static Logger log = LogManager.GetCurrentClassLogger();


		[AppResource]
        public IEventServerClient ServerClient;


        public void DeleteResource(string param) {
            log.Debug("删除JSON资源...");
            do {
                // 检查参数的有效性
                if (string.IsNullOrEmpty(param))
                    break;

                // 调用数据库模块删除资源
                log.Debug("调用数据库模块删除JSON资源");
                // An empty id never reaches the remote side, and a failure reported through Error
                // is logged and not passed on.
                ServerClient.CreateRequest("/JSON/DeleteResource", param)
                    .Success(_ => {
                        log.Debug("数据库模块成功删除JSON资源");
                    })
                    .Error(ex => {
                        log.Error(ex, "数据库模块未能成功删除JSON资源");
                    })
                    .Request();
            } while (false);
            log.Debug("删除完成");
		}
	}
}
