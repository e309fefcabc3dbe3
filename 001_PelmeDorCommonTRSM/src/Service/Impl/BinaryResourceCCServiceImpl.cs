/*
 * Resolves a parent id to resource bytes in two steps: the BD service finds the metadata record,
 * and that record's Id names the file the AC service reads.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using PelmeDor.Common.TRSM.Service;

namespace PelmeDor.Common.TRSM.Service.Impl {
    [AppService(Name = "BinaryResourceCCService", Type = typeof(IBinaryResourceCCService))]
    public class BinaryResourceCCServiceImpl : IBinaryResourceCCService {

        private readonly static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource("BinaryResourceACService")]
        public IBinaryResourceACService ResourceAService;

        [AppResource("BinaryResourceBDService")]
        public IBinaryResourceBDService ResourceBService;

        public JToken GetResourceByParentId(string param) {
            log.Debug("根据父项获取二进制资源...");
            JToken resultJToken = null;
            if (!string.IsNullOrEmpty(param)) {
                JToken resourceJToken = ResourceBService.GetResourceByParentId(param);
                if (null != resourceJToken) {
                    // For a record with Id abc the bytes come from abc.bin. A record without Id
                    // gives a null id, and the read then returns null.
                    String resourceId = resourceJToken.Value<String>("Id");
                    resultJToken = ResourceAService.GetResource(resourceId);
                }
            }
            log.Debug("获取完成");
            return resultJToken;
        }
    }
}
