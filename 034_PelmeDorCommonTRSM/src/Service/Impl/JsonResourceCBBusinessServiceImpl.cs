/*
 * Business service behind the /Business/JSON DeleteResourceList route. It passes the parent id
 * unchanged to the CB service, which removes each resource's file and record.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using System;

namespace PelmeDor.Common.TRSM.Service.Impl {
    [AppService(Name = "JsonResourceCBBusinessService", Type = typeof(IJsonResourceCBBusinessService))]
    public class JsonResourceCBBusinessServiceImpl : IJsonResourceCBBusinessService {
        [AppResource("JsonResourceCBService")]
        public IJsonResourceCBService ResourceService;


        public void DeleteResourceList(string param) {
            ResourceService.DeleteResourceList(param);
        }
    }
}
