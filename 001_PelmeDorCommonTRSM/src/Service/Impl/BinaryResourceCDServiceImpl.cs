/*
 * Resolves a ParentId and Category key to resource bytes. The BE service finds the matching
 * metadata record, and that record's Id selects the .bin file the AC service reads and returns.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using PelmeDor.Common.TRSM.Service;

namespace PelmeDor.Common.TRSM.Service.Impl {
    [AppService(Name = "BinaryResourceCDService", Type = typeof(IBinaryResourceCDService))]
    public class BinaryResourceCDServiceImpl : IBinaryResourceCDService {

        private readonly static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource("BinaryResourceACService")]
        public IBinaryResourceACService ResourceAService;

        [AppResource("BinaryResourceBEService")]
        public IBinaryResourceBEService ResourceBService;

        public JToken GetResourceByKey(JToken param) {
            log.Debug("根据条件获取二进制资源...");
            JToken resultJToken = null;
            // A null key returns null before any request is sent, so the BE service, which does
            // not check its argument, never receives null from here.
            if (null != param) {
                JToken resourceJToken = ResourceBService.GetResourceByKey(param);
                if (null != resourceJToken) {
                    String resourceId = resourceJToken.Value<String>("Id");
                    resultJToken = ResourceAService.GetResource(resourceId);
                }
            }
            log.Debug("获取完成");
            return resultJToken;
        }
    }
}
