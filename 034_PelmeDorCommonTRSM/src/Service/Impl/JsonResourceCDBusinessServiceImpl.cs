/*
 * Business service behind the /Business/JSON GetResourceByKey route. It passes the ParentId and
 * Category key object to the CD service and returns the content it finds.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using System;

namespace PelmeDor.Common.TRSM.Service.Impl {
    [AppService(Name = "JsonResourceCDBusinessService", Type = typeof(IJsonResourceCDBusinessService))]
    public class JsonResourceCDBusinessServiceImpl : IJsonResourceCDBusinessService {
        [AppResource("JsonResourceCDService")]
        public IJsonResourceCDService ResourceService;


        public JToken GetResourceByKey(JToken param) {
            return ResourceService.GetResourceByKey(param);
        }
    }
}
