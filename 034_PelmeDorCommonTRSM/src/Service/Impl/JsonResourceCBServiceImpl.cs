/*
 * Deletes every resource under a parent id. It lists the parent's records through the BC service,
 * then for each one deletes the content file through the AB service and the database record
 * through the BB service. An empty id or empty list ends the call with nothing deleted.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.TRSM.Service.Impl {
    [AppService(Name = "JsonResourceCBService", Type = typeof(IJsonResourceCBService))]
    public class JsonResourceCBServiceImpl : IJsonResourceCBService {
        private static Logger log = LogManager.GetCurrentClassLogger();


        [AppResource("JsonResourceABService")]
        public IJsonResourceABService ResourceAService;
        [AppResource("JsonResourceBBService")]
        public IJsonResourceBBService ResourceBBService;
        [AppResource("JsonResourceBCService")]
        public IJsonResourceBCService ResourceBCService;


        public void DeleteResourceList(string param) {
            log.Debug("删除JSON资源列表...");
            do {
                // 检查参数的有效性
                if (string.IsNullOrEmpty(param))
                    break;

                // 获取资源列表
                JArray resourceListJArray = ResourceBCService.GetResourceList(param);
                if (resourceListJArray == null)
                    break;
                // 检查资源列表是否有内容
                if (resourceListJArray.Count < 1)
                    break;

                // 删除每一个资源
                foreach (JToken kvJToken in resourceListJArray) {
                    // An entry without Id gives null, which both delete services ignore because
                    // they skip empty ids.
                    string resourceId = kvJToken.Value<string>("Id");
                    ResourceAService.DeleteResource(resourceId);
                    ResourceBBService.DeleteResource(resourceId);
                }
            } while (false);
            log.Debug("删除完成");
		}
	}
}
