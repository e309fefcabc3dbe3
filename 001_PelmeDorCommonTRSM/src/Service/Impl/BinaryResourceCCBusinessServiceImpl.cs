/*
 * Forwards a parent id unchanged to the service registered as BinaryResourceCCService and returns
 * its JToken result: the resource bytes as a number array, or null.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using System;
using PelmeDor.Common.TRSM.Service;

namespace PelmeDor.Common.TRSM.Service.Impl {
    [AppService(Name = "BinaryResourceCCBusinessService", Type = typeof(IBinaryResourceCCBusinessService))]
    public class BinaryResourceCCBusinessServiceImpl : IBinaryResourceCCBusinessService {
        [AppResource("BinaryResourceCCService")]
        public IBinaryResourceCCService ResourceService;

        public JToken GetResourceByParentId(string param) {
            return ResourceService.GetResourceByParentId(param);
        }

    }
}
