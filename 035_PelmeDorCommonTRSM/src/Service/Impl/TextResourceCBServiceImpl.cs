/*
 * Deletes every text resource in a list. The BC service turns the string parameter into the list,
 * and each entry's Id is passed to the AB and BB services for deletion. An empty parameter, a null
 * list or an empty list ends the method with no deletes.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using static PelmeDor.Common.TRSM.TextResourceModule;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.TRSM.Service.Impl {

    [AppService(Name = "TextResourceCBService", Type = typeof(ITextResourceCBService))]
    public class TextResourceCBServiceImpl : ITextResourceCBService {

        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        [AppResource("TextResourceABService")]
        public ITextResourceABService ResourceAService;

        [AppResource("TextResourceBBService")]
        public ITextResourceBBService ResourceBBService;

        [AppResource("TextResourceBCService")]
        public ITextResourceBCService ResourceBCService;

        public void DeleteResourceList(string param) {
            log.Debug("删除文档资源列表...");
            do {
                if (string.IsNullOrEmpty(param)) {
                    break;
                }
                var resourceJArray = ResourceBCService.GetResourceList(param);
                if (resourceJArray == null) {
                    break;
                }
                if (resourceJArray.Count < 1) {
                    break;
                }
                // Each Id goes to both services in turn, AB first and then BB. An entry without an
                // Id passes null to both.
                foreach (var resourceJToken in resourceJArray) {
                    var id = resourceJToken.Value<string>("Id");
                    ResourceAService.DeleteResource(id);
                    ResourceBBService.DeleteResource(id);
                }
            }
            while (false);
            log.Debug("删除完成");
        }

    }

}
