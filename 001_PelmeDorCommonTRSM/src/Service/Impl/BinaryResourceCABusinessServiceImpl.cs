/*
 * Forwards an add request unchanged to the service registered as BinaryResourceCAService, which
 * splits it into a metadata record and a .bin file.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using System;
using PelmeDor.Common.TRSM.Service;

namespace PelmeDor.Common.TRSM.Service.Impl {
    [AppService(Name = "BinaryResourceCABusinessService", Type = typeof(IBinaryResourceCABusinessService))]
    public class BinaryResourceCABusinessServiceImpl : IBinaryResourceCABusinessService {

        [AppResource("BinaryResourceCAService")]
        public IBinaryResourceCAService ResourceService;

        public void AddResource(JToken param) {
            ResourceService.AddResource(param);
        }
    }
}
