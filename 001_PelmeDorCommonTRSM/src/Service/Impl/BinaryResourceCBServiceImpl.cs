/*
 * Deletes all resources under a parent id. It fetches the metadata list through the BC service,
 * then for each entry removes the .bin file with the AB service and the metadata record with the
 * BB service.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using PelmeDor.Common.TRSM.Service;

namespace PelmeDor.Common.TRSM.Service.Impl {
    [AppService(Name = "BinaryResourceCBService", Type = typeof(IBinaryResourceCBService))]
    public class BinaryResourceCBServiceImpl : IBinaryResourceCBService {

        private readonly static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource("BinaryResourceABService")]
        public IBinaryResourceABService ResourceAService;

        [AppResource("BinaryResourceBBService")]
        public IBinaryResourceBBService ResourceBBService;

        [AppResource("BinaryResourceBCService")]
        public IBinaryResourceBCService ResourceBCService;

        public void DeleteResourceList(string param) {
            log.Debug("删除二进制资源列表...");
            if (!string.IsNullOrEmpty(param)) {
                JArray resultJArray = ResourceBCService.GetResourceList(param);
                // A null list, which results from an empty parent id, a failed request or no
                // records, deletes nothing.
                if (null != resultJArray && resultJArray.Count > 0) {
                    foreach (JToken token in resultJArray) {
                        // An entry without Id yields a null id, which both delete services treat
                        // as nothing to do.
                        String resourceId = token.Value<String>("Id");
                        ResourceAService.DeleteResource(resourceId);
                        ResourceBBService.DeleteResource(resourceId);
                    }
                }
            }
            log.Debug("删除完成");
        }
    }
}
