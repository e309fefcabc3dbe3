/*
 * Business service behind the /Business/JSON GetResourceByParentId route. It forwards the parent
 * id to the CC service and returns the stored content it finds, or null.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using System;

namespace PelmeDor.Common.TRSM.Service.Impl {
    [AppService(Name = "JsonResourceCCBusinessService", Type = typeof(IJsonResourceCCBusinessService))]
    public class JsonResourceCCBusinessServiceImpl : IJsonResourceCCBusinessService {
        [AppResource("JsonResourceCCService")]
        public IJsonResourceCCService ResourceService;


        public JToken GetResourceByParentId(string param) {
            return ResourceService.GetResourceByParentId(param);
        }
    }
}
