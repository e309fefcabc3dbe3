/*
 * Forwards a key object with ParentId and Category unchanged to the service registered as
 * BinaryResourceCDService and returns its JToken result: the resource bytes, or null.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using System;
using PelmeDor.Common.TRSM.Service;

namespace PelmeDor.Common.TRSM.Service.Impl {
    [AppService(Name = "BinaryResourceCDBusinessService", Type = typeof(IBinaryResourceCDBusinessService))]
    public class BinaryResourceCDBusinessServiceImpl : IBinaryResourceCDBusinessService {
        [AppResource("BinaryResourceCDService")]
        public IBinaryResourceCDService ResourceService;

        public JToken GetResourceByKey(JToken param) {
            return ResourceService.GetResourceByKey(param);
        }
    }
}
