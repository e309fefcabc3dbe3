/*
 * Business service behind the /Business/JSON AddResource route. It forwards the request JSON
 * unchanged to the CA service, which does the record and file work.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.TRSM.Service.Impl {
    [AppService(Name = "JsonResourceCABusinessService", Type = typeof(IJsonResourceCABusinessService))]
    public class JsonResourceCABusinessServiceImpl : IJsonResourceCABusinessService {
        [AppResource("JsonResourceCAService")]
        public IJsonResourceCAService ResourceService;


        public void AddResource(JToken param) {
            ResourceService.AddResource(param);
        }
    }
}
