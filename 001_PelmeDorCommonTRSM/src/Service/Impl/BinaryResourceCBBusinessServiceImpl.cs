/*
 * Forwards a delete-list request, a parent id string, unchanged to the service registered as
 * BinaryResourceCBService, which removes every resource under that parent.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using System;
using PelmeDor.Common.TRSM.Service;

namespace PelmeDor.Common.TRSM.Service.Impl {
    [AppService(Name = "BinaryResourceCBBusinessService", Type = typeof(IBinaryResourceCBBusinessService))]
    public class BinaryResourceCBBusinessServiceImpl : IBinaryResourceCBBusinessService {
        [AppResource("BinaryResourceCBService")]
        public IBinaryResourceCBService ResourceService;

        public void DeleteResourceList(string param) {
            ResourceService.DeleteResourceList(param);
        }
    }
}
