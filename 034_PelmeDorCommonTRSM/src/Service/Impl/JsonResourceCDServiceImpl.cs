/*
 * Returns a resource's JSON content for a ParentId and Category key. The BE service finds the
 * matching record, and the record's Id names the file that the AC service reads. A null key, no
 * matching record, or a missing or unreadable file gives null.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.TRSM.Service.Impl {
    [AppService(Name = "JsonResourceCDService", Type = typeof(IJsonResourceCDService))]
    public class JsonResourceCDServiceImpl : IJsonResourceCDService {
        private static Logger log = LogManager.GetCurrentClassLogger();


        [AppResource("JsonResourceACService")]
        public IJsonResourceACService ResourceAService;
        [AppResource("JsonResourceBEService")]
        public IJsonResourceBEService ResourceBService;



        public JToken GetResourceByKey(JToken param) {
            log.Debug("根据条件获取JSON资源...");
            JToken resourceJToken = null;
            do {
                // 检查参数的有效性
                if (param == null)
                    break;
                
                // 获取资源信息
                JToken infoJToken = ResourceBService.GetResourceByKey(param);
                // A missing Id in the record makes AC return null before it touches the disk.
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
