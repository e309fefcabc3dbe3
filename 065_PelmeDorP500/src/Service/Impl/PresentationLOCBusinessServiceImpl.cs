/*
 * Read-only facade over the PresentationLOCService resource: both the LOC list and a single LOC
 * are fetched by forwarding the string argument unchanged and returning the service's JSON as it
 * is.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Service.Impl {
    [AppService(Name = "PresentationLOCBusinessService", Type = typeof(IPresentationLOCBusinessService))]
    public class PresentationLOCBusinessServiceImpl : IPresentationLOCBusinessService {
        [AppResource("PresentationLOCService")]
        public IPresentationLOCService LOCService;

        public JArray GetLOCList(string param) {
            return LOCService.GetLOCList(param);
        }

        public JToken GetLOC(string param) {
            return LOCService.GetLOC(param);
        }
    }
}
