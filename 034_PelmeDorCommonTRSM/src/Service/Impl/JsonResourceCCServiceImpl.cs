/*
 * Returns a resource's JSON content for a parent id in two steps. The BD service supplies the
 * record for that parent, and the record's Id names the file that the AC service reads. Null comes
 * back when the id is empty, no record is found, or the file cannot be read or parsed.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.TRSM.Service.Impl {
    [AppService(Name = "JsonResourceCCService", Type = typeof(IJsonResourceCCService))]
    public class JsonResourceCCServiceImpl : IJsonResourceCCService {
        private static Logger log = LogManager.GetCurrentClassLogger();


        [AppResource("JsonResourceACService")]
        public IJsonResourceACService ResourceAService;
        [AppResource("JsonResourceBDService")]
        public IJsonResourceBDService ResourceBService;



        public JToken GetResourceByParentId(string param) {
            log.Debug("根据父项获取JSON资源...");
            JToken resourceJToken = null;
            do {
                // 检查参数的有效性
                if (string.IsNullOrEmpty(param))
                    break;

                // 获取资源信息
                JToken infoJToken = ResourceBService.GetResourceByParentId(param);
                // A record without Id yields a null id, which AC treats as invalid and answers
                // with null.
                if (infoJToken == null)
                    break;

                // 获取资源的ID
                string resourceId = infoJToken.Value<string>("Id");

                // 返回资源内容
                resourceJToken = ResourceAService.GetResource(resourceId);
            } while (false);
            log.Debug("获取完成");
            return resourceJToken;
		}
	}
}
